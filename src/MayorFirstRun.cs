/*
 * When enabled, unlocks the "Garage" work place and spawns a work permit at this position, marking
 * its PickableItem as having space.
 */
using UnityEngine;

public class MayorFirstRun : MonoBehaviour
{
    public GameObject WorkPermitPrefab;
    private void OnEnable()
    {
        FindObjectOfType<WorkManager>().UnlockWorkPlace("Garage");


        GameObject permitItem = Instantiate(WorkPermitPrefab, transform.position, Quaternion.identity);
        PickableItem pickableItem = permitItem.GetComponent<PickableItem>();
        // The space setup is skipped if the prefab has no PickableItem.
        if (pickableItem != null)
        {
            pickableItem.isSpaceFull = false;
            pickableItem.SetHasSpace();
        }
    }
}
