using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialAutoHide : MonoBehaviour
{
    public float TimeToHide;
    public GameObject TutorialBackgroundPanel;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Each enable starts a new countdown, so a panel shown again hides itself TimeToHide seconds
    /// after its latest showing.
    /// </summary>
    private void OnEnable()
    {               
        StartCoroutine(AutoHideTutorial());
    }

    IEnumerator AutoHideTutorial()
    {
        yield return new WaitForSeconds(TimeToHide);
        // The background panel is hidden together with this panel so it is not left visible behind
        // it.
        TutorialBackgroundPanel.SetActive(false);
        gameObject.SetActive(false);
    }
}
