/*
 * Keeps the HUD's health and stamina sliders and its money text in step with the player, and
 * spawns a floating indicator each time health or stamina is spent. It subscribes to the static
 * PlayerController events in Start and removes the same handlers in OnDestroy, so a destroyed HUD
 * is no longer called. Indicators are instantiated under this object at a small random offset; the
 * public Show methods do the same one frame later through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StatsManager : MonoBehaviour
{
    public Slider HealthSlider;
    public Slider StaminaSlider;
    public Text MoneyText;
    public ClockManager clockManager;
    public GameObject HealthConsumptionPrefab;
    public GameObject StaminaLossPrefab;

    // Start is called before the first frame update
    void Start()
    {
        PlayerController.onHealthConsumption += PlayerController_onHealthConsumption;
        PlayerController.onStaminaConsumption += PlayerController_onStaminaConsumption;
        PlayerController.onUpdateStats += PlayerController_onUpdateStats;
    }

    private void PlayerController_onUpdateStats(int Health, int Stamina, float Money)
    {
        // Sliders clamp the assigned values to their own min and max, so readings outside that
        // range show as the nearest end.
        UpdateStats(Health, Stamina, Money);
    }

    private void PlayerController_onStaminaConsumption(int StaminaVal)
    {
        ShowStaminaConsumptionNormal(StaminaVal);
    }

    private void PlayerController_onHealthConsumption()
    {
        ShowHealthConsumptionNormal();
    }

    void UpdateStats(int Health, int Stamina, float Money)
    {
        HealthSlider.value = Health;
        StaminaSlider.value = Stamina;
        // Example: Money 12.5 shows as $12.5.
        MoneyText.text = "$" + Money;
    }

    IEnumerator UpdateStatsViaCoroutine(int Health, int Stamina, float Money)
    {
        // Same writes as UpdateStats, applied one frame later.
        yield return null;
        HealthSlider.value = Health;
        StaminaSlider.value = Stamina;
        MoneyText.text = "$" + Money;
    }

    #region HEALTH
    public void ShowHealthConsumption()
    {
        StartCoroutine(ShowHealthConsumptionViaCoroutine());
    }

    IEnumerator ShowHealthConsumptionViaCoroutine()
    {
        yield return null;
        GameObject HealthIndicator = Instantiate(HealthConsumptionPrefab);
        // Passing false keeps the prefab's layout relative to this HUD rather than its world
        // position.
        HealthIndicator.transform.SetParent(gameObject.transform, false);
        // Random.Range with ints excludes the upper bound, so each axis gets -1 or 0, which gives
        // an offset of -20 or 0 local units.
        HealthIndicator.transform.localPosition = new Vector3(Random.Range(-1, 1) * 20, Random.Range(-1, 1) * 20, 0);
    }

    void ShowHealthConsumptionNormal()
    {
        GameObject HealthIndicator = Instantiate(HealthConsumptionPrefab);
        HealthIndicator.transform.SetParent(gameObject.transform, false);
        HealthIndicator.transform.localPosition = new Vector3(Random.Range(-1, 1) * 20, Random.Range(-1, 1) * 20, 0);
    }
    #endregion

    #region STAMINA
    public void ShowStaminaConsumption(int StaminaVal)
    {
        StartCoroutine(ShowStaminaConsumptionViaCoroutine(StaminaVal));
    }

    IEnumerator ShowStaminaConsumptionViaCoroutine(int StaminaVal)
    {
        yield return null;
        GameObject StaminaIndicator = Instantiate(StaminaLossPrefab);
        StaminaIndicator.GetComponent<StaminaLossManager>().StaminaLost = StaminaVal;
        StaminaIndicator.transform.SetParent(gameObject.transform, false);
        StaminaIndicator.transform.localPosition = new Vector3(Random.Range(-1, 1) * 20, Random.Range(-1, 1) * 20, 0);
    }

    void ShowStaminaConsumptionNormal(int StaminaVal)
    {
        GameObject StaminaIndicator = Instantiate(StaminaLossPrefab);
        // StaminaLost is set here before the indicator's Start runs, so its text reads "-"
        // followed by StaminaVal; the indicator destroys itself through DoneWithAnimation.
        StaminaIndicator.GetComponent<StaminaLossManager>().StaminaLost = StaminaVal;
        StaminaIndicator.transform.SetParent(gameObject.transform, false);
        StaminaIndicator.transform.localPosition = new Vector3(Random.Range(-1, 1) * 20, Random.Range(-1, 1) * 20, 0);
    }
    #endregion


    public ClockManager GetClockManager()
    {
        return clockManager;
    }

    private void OnDestroy()
    {
        PlayerController.onHealthConsumption -= PlayerController_onHealthConsumption;
        PlayerController.onStaminaConsumption -= PlayerController_onStaminaConsumption;
        PlayerController.onUpdateStats -= PlayerController_onUpdateStats;
    }
}
