/*
 * A grid cell showing a sprite, a toggled selection marker and a stored index; each setter writes
 * one field straight through.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsGridItem : MonoBehaviour
{
    public Image image;
    public GameObject selectedImage;
    public int index;

    public void setSprite(Sprite sprite)
    {
        image.sprite = sprite;
    }

    public void setSelectedState(bool state)
    {
        selectedImage.SetActive(state);
    }

    public void setIndex(int index)
    {
        this.index = index;
    }

}
