/*
 * Highlights a menu entry: SelectItem makes its Text bold at size 27 and shows two images, and
 * DeSelectItem restores normal style at size 25 and hides them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EntryScreenMenuSelected : MonoBehaviour
{
    private int oldTextFontSize = 25;
    public List<GameObject> images;
    public void SelectItem()
    {
        Text text = GetComponent<Text>();
        text.fontSize = 27;
        text.fontStyle = FontStyle.Bold;
        // Only images 0 and 1 are used, so the list needs at least two entries.
        images[0].SetActive(true);
        images[1].SetActive(true);
    }

    public void DeSelectItem()
    {
        Text text = GetComponent<Text>();
        text.fontSize = oldTextFontSize;
        text.fontStyle = FontStyle.Normal;
        images[0].SetActive(false);
        images[1].SetActive(false);
    }
}
