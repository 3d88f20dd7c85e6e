/*
 * Starts the game through UiManager as soon as a pointer is pressed on this UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragToStart : MonoBehaviour, IPointerDownHandler
{
    void Start()
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        UiManager.instance.StartGame();
    }
}
