// Stand-in for the ColorPicker UI plug-in: it holds the current colour and raises onValueChanged
// when the colour changes; nothing is drawn.
using UnityEngine;
using UnityEngine.Events;

public class ColorPicker : MonoBehaviour
{
    public class ColorChangedEvent : UnityEvent<Color> { }

    public ColorChangedEvent onValueChanged = new ColorChangedEvent();
    Color currentColor = Color.white;

    public Color CurrentColor
    {
        get => currentColor;
        set
        {
            if (currentColor.Equals(value)) return;
            currentColor = value;
            onValueChanged.Invoke(value);
        }
    }
}
