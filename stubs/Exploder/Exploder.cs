// Stand-in for the Exploder plug-in (mesh explosions). Nothing is broken into pieces: ExplodeRadius
// logs where it explodes and counts the explosions; ExploderSingleton hands the instance on.
using UnityEngine;

namespace Exploder
{
    public class ExploderObject : MonoBehaviour
    {
        public int explosions;

        public void ExplodeRadius()
        {
            explosions++;
            Debug.Log("Exploder: explodes at " + transform.position);
        }
    }
}

namespace Exploder.Utils
{
    public class ExploderSingleton : MonoBehaviour
    {
        public static ExploderObject ExploderInstance;

        void Awake()
        {
            ExploderInstance = GetComponent<ExploderObject>();
        }
    }
}
