using System;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine("The scene is not built yet.");
        }
    }
}
