/*
 * Keeps green, red and blue point counters and shows each in its Text label as a zero-padded
 * four-digit number. Collected diamonds call HandleSubmit with their type. It increments the
 * matching counter, refreshes only that label and plays the panel's sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointsPanelManager : MonoBehaviour
{
    public Text GreenText;
    public Text RedText;
    public Text BlueText;


    public int GreenPoints;
    public int RedPoints;
    public int BluePoints;

    AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {


        UpdatePoints();
        audioSource = GetComponent<AudioSource>();
    }

    public void UpdatePoints()
    {
        // The "0000" format pads to four digits, so 7 shows as 0007, while values above 9999 show
        // all their digits.
        BlueText.text = BluePoints.ToString("0000");
        RedText.text = RedPoints.ToString("0000");
        GreenText.text = GreenPoints.ToString("0000");
    }

    public void HandleSubmit(SkillPointType skillPointType)
    {
        switch (skillPointType)
        {
            case SkillPointType.Blue:
                BluePoints++;
                BlueText.text = BluePoints.ToString("0000");
                // audioSource is only assigned in Start, so submissions depend on Start having
                // already run.
                audioSource.Play();
                break;
            case SkillPointType.Red:                
                RedPoints++;
                RedText.text = RedPoints.ToString("0000");
                audioSource.Play();
                break;
            case SkillPointType.Green:                
                GreenPoints++;
                GreenText.text = GreenPoints.ToString("0000");
                audioSource.Play();
                break;
            // Any other type value changes no counter and plays no sound.
            default:
                break;
        }
    }
}
