/*
 * When destroyed, shows the tutorial indicator, but only if the bat NPC object still exists and is
 * active.
 */
using UnityEngine;
using UnityEngine.Localization;

public class TreeTutorialManager : MonoBehaviour
{
    public GameObject tutorialIndicator;
    public GameObject BatNPC;

    private void OnDestroy() {

        if (BatNPC != null && BatNPC.activeSelf && tutorialIndicator != null)
        {
            tutorialIndicator.SetActive(true);
        }
    }
}
