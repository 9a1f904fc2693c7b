/*
 * On scene start, if the stored ComeBackSuccess flag equals 1, every PlayerController's object is
 * moved to this object's position.
 */
using UnityEngine;

//ComeBackLocation

public class ComeBackLocation : MonoBehaviour
{
    void Start()
    {
        if (SystemPlayerDataForPrefs.current.ComeBackSuccess != 0 && SystemPlayerDataForPrefs.current.ComeBackSuccess == 1)
        {
            foreach (PlayerController pc in FindObjectsOfType<PlayerController>())
            {
                pc.gameObject.transform.position = gameObject.transform.position;
            }
        }
    }
}
