/*
 * Runs an opening scene once. The player is shown asleep in bed while the camera follows the
 * doctor, and the player object is hidden after two seconds. When the doctor comes within 0.4
 * units of this object, the player wakes. Once the dialog manager has no dialogs left, the exit is
 * opened toward the farmer and this object destroys itself.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirstRun : MonoBehaviour
{
    public GameObject Bed;
    public Sprite NonSleepingSprite;
    public GameObject Player;
    public Sprite SleepingSprite;
    public GameObject Doctor;
    public GameObject Farmer;
    public CameraFollower cameraFollower;
    public bool hasRun;
    public DialogManager dialogManager;
    public GameObject Exit;
    // Start is called before the first frame update
    void Start()
    {
        Bed.GetComponent<SpriteRenderer>().sprite = SleepingSprite;
        cameraFollower.SetTarget(Doctor.transform);
        StartCoroutine(DisablePlayer());
    }

    IEnumerator DisablePlayer()
    {
        yield return new WaitForSeconds(2f);
        Player.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // hasRun switches Update from watching the doctor's distance to waiting for the dialogs to
        // run out.
        if (!hasRun)
        {
            if(Vector3.Distance(Doctor.transform.position,this.transform.position) < 0.4f)
            {
                HandleWakeUpPLayer();
            }
        }

        if (hasRun)
        {
            if (!dialogManager.HasMoreDialogs())
            {
                Exit.GetComponent<BoxCollider2D>().enabled = true;
                FindObjectOfType<QuestManager>().UpdateQuest("Meet Farmer at the Farmer's Market");
                Exit.GetComponent<ExitAndEnterManager>().HandleTargetEnable(Farmer);
                // Destroying the object stops the quest update and exit setup from repeating every
                // frame.
                Destroy(this.gameObject);
            }
        }
    }

    public void HandleWakeUpPLayer()
    {
        
        Bed.GetComponent<SpriteRenderer>().sprite = NonSleepingSprite;
        FindObjectOfType<QuestManager>().UpdateQuest("Meet the Doctor");
        cameraFollower.SetTarget(Player.transform);
        Player.SetActive(true);
        Doctor.GetComponent<Target>().enabled = true;
        hasRun = true;
    }
}
