/*
 * Shows or hides the attack text and button whenever SendToForest or SentToCity raises its static
 * event, subscribing in Start and unsubscribing in OnDestroy.
 */
using UnityEngine;

public class AttackPanelManager : MonoBehaviour
{
    public GameObject AttackText;
    public GameObject AttackButton;

    // Start is called before the first frame update
    void Start()
    {
        SendToForest.onAttackEnabled += SendToForest_onAttackEnabled;
        SentToCity.onAttackDisabled += SentToCity_onAttackDisabled;
    }

    void OnDestroy()
    {
        SendToForest.onAttackEnabled -= SendToForest_onAttackEnabled;
        SentToCity.onAttackDisabled -= SentToCity_onAttackDisabled;
    }

    /// <summary>
    /// Both handlers apply the flag exactly as passed, so the sender decides visibility, not which
    /// event fired.
    /// </summary>
    private void SentToCity_onAttackDisabled(bool canAttack)
    {
        AttackText.SetActive(canAttack);
        AttackButton.SetActive(canAttack);
    }

    private void SendToForest_onAttackEnabled(bool canAttack)
    {
        AttackText.SetActive(canAttack);
        AttackButton.SetActive(canAttack);
    }
}
