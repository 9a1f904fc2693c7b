/*
 * When enabled, fires the static marker-hide event, moves the active marker from the doctor to the
 * clinic bed, shows task "002" and turns on the first quest arrow target.
 */
using UnityEngine;

public class DoctorFirstRunEnd : MonoBehaviour
{
    public delegate void OnMarkerHideNotify();
    public static event OnMarkerHideNotify onMarkerHideNotify;

    public GameObject Doctor;
    public GameObject ClinicBed;
    private void OnEnable()
    {

        // The null-conditional call means having no subscribers is harmless.
        onMarkerHideNotify?.Invoke();
        Doctor.GetComponent<MarkerHandler>().enabled = false;
        ClinicBed.GetComponent<MarkerHandler>().enabled = true;
        ShowTask();

        //MayorStuff
        ShowMayorDoor();
    }

    void ShowTask()
    {
        FindObjectOfType<TaskManager>().ShowTask("002");
    }


    void ShowMayorDoor()
    {
        FindObjectOfType<QuestTracker>().arrowTargets[0].isEnabled = true;
    }
}
