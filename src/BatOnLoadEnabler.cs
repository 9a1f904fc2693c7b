/*
 * One second after each enable, it activates BatOnLoad only when the game was not loaded from a
 * save and the save data marks a new build.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BatOnLoadEnabler : MonoBehaviour
{
    public GameObject BatOnLoad;

    private void OnEnable()
    {
        StartCoroutine(ShowBatOnLoad());
    }

    IEnumerator ShowBatOnLoad()
    {
        yield return new WaitForSeconds(1);
        if (SystemPlayerDataForPrefs.current.LoadFromSave == 0 && SaveData.current.isNewBuild)
        {
            BatOnLoad.SetActive(true);
        }
    }
}
