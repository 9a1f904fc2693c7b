/*
 * Enabling this object makes visible, and flags as shown today, each NPCPic in the scene's
 * NPCNotifier whose saveId equals this one's.
 */
using UnityEngine;

public class NPCNotifierEnabler : MonoBehaviour
{
    public int saveId;


    private void OnEnable()
    {
        foreach (NPCPic pic in FindObjectOfType<NPCNotifier>().nPCPics)
        {
            if (pic.saveId == saveId)
            {
                pic.isVisible = true;
                pic.hasShownToday = true;
            }
        }
    }

}
