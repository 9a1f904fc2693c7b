/*
 * Holds the image of one item panel in the study list and swaps its sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class StudyTableItemPanel : MonoBehaviour
{
    public Image itemImage;
    void Start()
    {
        
    }

    void Update()
    {

    }

    public void UpdateImage(Sprite sprite){
        itemImage.sprite = sprite;
    }
}
