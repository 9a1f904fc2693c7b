/*
 * Plays a drop-off animation when enabled. StartSleep then activates the sleep initiator, resets
 * the animator and hides this object.
 */
using UnityEngine;

public class DeathManager : MonoBehaviour
{
    public GameObject SleepInitiator;
    Animator animator;
    private void OnEnable()
    {
        animator = GetComponent<Animator>();
        animator.SetTrigger("ShowDropOff");
    }

    /// <summary>
    /// SleepInitiator must carry a SleepInitiator component.
    /// </summary>
    public void SetPlayerInSleepManager(PlayerController player) {
        SleepInitiator.GetComponent<SleepInitiator>().SetPlayer(player);
    }

    public void StartSleep()
    {
        SleepInitiator.SetActive(true);
        animator.SetTrigger("BackToNormal");
        gameObject.SetActive(false);
    }
}
