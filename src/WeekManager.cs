/*
 * Highlights one day image by swapping sprites; CurrentDay indexes Days.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeekManager : MonoBehaviour
{
    public Image[] Days;
    public Sprite SelectedSprite;
    public Sprite DefaultSprite;

    public int CurrentDay;

    public bool shouldChange;
    // Start is called before the first frame update
    void Start()
    {
        Days[CurrentDay].sprite = SelectedSprite;

    }

    public void ChangeToNextDay()
    {
        Days[CurrentDay].sprite = DefaultSprite;
        CurrentDay++;
        // Wraps after index 6, so 6 becomes 0 and Days needs at least seven images.
        if (CurrentDay > 6)
        {
            CurrentDay = 0;
        }
        Days[CurrentDay].sprite = SelectedSprite;
    }

    public void ShowCurrentDay(int _CurrentDay)
    {
        // Clears the previous highlight before moving to the new index.
        Days[CurrentDay].sprite = DefaultSprite;
        CurrentDay = _CurrentDay;
        Days[CurrentDay].sprite = SelectedSprite;


    }
}
