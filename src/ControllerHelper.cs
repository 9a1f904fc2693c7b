/*
 * Shows an on-screen prompt for the map ("M") or run ("Shift") key, using the panel and key
 * objects that match the current platform, then hides it after ten seconds. ShowKey picks both
 * objects, enables them and this object, and starts the timer. AutoHideEveryThing later disables
 * whatever the two private fields hold at that moment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControllerHelper : MonoBehaviour
{
    public string KeyToShow;

    [Header("Panels")]
    public GameObject KeyBoardPanel;
    public GameObject XBoxPanel;
    public GameObject PSPanel;
    public GameObject SwitchPanel;

    [Header("Map Key")]
    public GameObject KeyBoardMapKey;
    public GameObject XBoxMapKey;
    public GameObject PSMapKey;
    public GameObject SwitchMapKey;

    [Header("Run Key")]
    public GameObject KeyBoardRunKey;
    public GameObject XBoxRunKey;
    public GameObject PSRunKey;
    public GameObject SwitchRunKey;

    /// <summary>
    /// Set by ShowKey and read by AutoHideEveryThing, so the hide step disables the objects the
    /// latest ShowKey enabled.
    /// </summary>
    private GameObject KeyGameObject;
    private GameObject PanelGameObject;

    void Start()
    {
    }

    void Update()
    {
    }

    public void ShowKey(string keyName) {
        KeyToShow = keyName;

        PanelGameObject = GetPanelGameObject();

        // Only "M" and "Shift" assign KeyGameObject; any other name reuses the object from the
        // previous call, or null if there was none.
        switch (KeyToShow) { 

            case "M":
                KeyGameObject = GetMKeyGameObject();
                break;

            case "Shift":
                KeyGameObject = GetShiftKeyGameObject();
                break;

        }
        KeyGameObject.SetActive(true);
        PanelGameObject.SetActive(true);
        gameObject.SetActive(true);
        // Hiding deactivates this object, which also stops its other coroutines, so after two
        // calls within ten seconds everything hides ten seconds after the first call.
        StartCoroutine(AutoHideEveryThing());
    }

    IEnumerator AutoHideEveryThing() {
        // Scaled time, so a changed Time.timeScale stretches or shortens the ten seconds.
        yield return new WaitForSeconds(10.0f);
        KeyToShow = "";
        KeyGameObject.SetActive(false);
        PanelGameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Platform codes: 2 Switch, 3 PlayStation, 4 Xbox; 0, 1 and any other (touch) use the keyboard objects.
    /// </summary>
    GameObject GetPanelGameObject() {
        // Windows and Mac share the keyboard objects with every platform not named here.
        switch (PlatformManager.Platform)
        {
            case PlatformManager.Platforms.Windows:
                return KeyBoardPanel;
            case PlatformManager.Platforms.Mac:
                return KeyBoardPanel;
            case PlatformManager.Platforms.Switch:
                return SwitchPanel;
            case PlatformManager.Platforms.PlayStation:
                return PSPanel;
            case PlatformManager.Platforms.Xbox:
                return XBoxPanel;
            default:
                return KeyBoardPanel;
        }
    }

    /// <summary>
    /// Same platform choice as GetPanelGameObject, applied to the map-key objects.
    /// </summary>
    GameObject GetMKeyGameObject()
    {
        switch (PlatformManager.Platform)
        {
            case PlatformManager.Platforms.Windows:
                return KeyBoardMapKey;
            case PlatformManager.Platforms.Mac:
                return KeyBoardMapKey;
            case PlatformManager.Platforms.Switch:
                return SwitchMapKey;
            case PlatformManager.Platforms.PlayStation:
                return PSMapKey;
            case PlatformManager.Platforms.Xbox:
                return XBoxMapKey;
            default:
                return KeyBoardMapKey;
        }
    }

    /// <summary>
    /// Same platform choice again, for the run-key objects shown for "Shift".
    /// </summary>
    GameObject GetShiftKeyGameObject()
    {
        switch (PlatformManager.Platform)
        {
            case PlatformManager.Platforms.Windows:
                return KeyBoardRunKey;
            case PlatformManager.Platforms.Mac:
                return KeyBoardRunKey;
            case PlatformManager.Platforms.Switch:
                return SwitchRunKey;
            case PlatformManager.Platforms.PlayStation:
                return PSRunKey;
            case PlatformManager.Platforms.Xbox:
                return XBoxRunKey;
            default:
                return KeyBoardRunKey;
        }
    }
}
