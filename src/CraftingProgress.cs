/*
 * Lets other code set the displayed item sprite and the progress slider value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftingProgress : MonoBehaviour
{
    public Slider slider;
    public Image image;

    public void UpdateSprite(Sprite sprite)
    {
        this.image.sprite = sprite;
    }

    public void UpdateSlider(float val)
    {
        slider.value = val;
    }
}
