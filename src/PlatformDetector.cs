/*
 * Works out which input platform is active by matching lower-cased device names against controller
 * keywords, and publishes it in PlatformManager.Platform, mirrored in Selected. When
 * canDetectOnStart is set, Start scans the devices already present. Then on iPhone, on Android or
 * with isIphone forced, it falls back to touch controls unless that scan found a controller. After
 * that InputSystem.onDeviceChange drives it: an added controller switches the platform and hides
 * the touch UI, and a removed device restores defaultSelected or keyboard. Switches refresh the
 * KeyTypeConverter sprites two frames later and raise the static onPlatformChanged event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlatformDetector : MonoBehaviour
{
    public bool canDetectOnStart = false;
    /// <summary>
    /// When set, every device counts as Xbox in the Start scan and every added device does too; it
    /// also stops key sprite refreshes outside Start.
    /// </summary>
    public bool isSteamDeck = false;
    public bool isIphone = false;
    /// <summary>
    /// Holds a PlatformManager.Platforms code for what the UI was last set up for, so repeated
    /// events for the same platform skip the UI swap.
    /// </summary>
    public int Selected;
    /// <summary>
    /// 0 (Windows) means no default; Start sets 5 (AndroidTouch) on mobile, and the device-removed
    /// handler then restores it.
    /// </summary>
    public int defaultSelected;

    public GameObject TouchCanvas;

    public delegate void OnPlatformChanged();
    public static event OnPlatformChanged onPlatformChanged;

    /// <summary>
    /// Set only by the Start scan; it decides whether mobile starts with touch controls.
    /// </summary>
    bool hasControllers = false;

    void Start()
    {
        if (canDetectOnStart)
        {
            // Later matching devices overwrite earlier ones, so with both an Xbox pad and a
            // DualSense present the one later in the device list decides, and the event fires once
            // per match.
            foreach (InputDevice inputDevice in InputSystem.devices)
            {
                if (inputDevice.name.ToLower().Contains("xbox") ||
                    inputDevice.name.ToLower().Contains("controllerwindows") ||
                    inputDevice.name.ToLower().Contains("gxdk") ||
                    isSteamDeck)
                {
                    PlatformManager.Platform = PlatformManager.Platforms.Xbox;
                    Selected = PlatformManager.Platforms.Xbox;
                    hasControllers = true;
                    onPlatformChanged?.Invoke();
                }
                else if (inputDevice.name.ToLower().Contains("playstation") ||
                        inputDevice.name.ToLower().Contains("dualsense"))
                {
                    PlatformManager.Platform = PlatformManager.Platforms.PlayStation;
                    Selected = PlatformManager.Platforms.PlayStation;
                    hasControllers = true;
                    onPlatformChanged?.Invoke();
                }
                // Runs once per device, matched or not, so each device starts its own sprite
                // refresh.
                HandleKeyTypeConvertors(true);
            }
        }

        // isIphone forces this mobile path on any runtime platform.
        if(Application.platform == RuntimePlatform.IPhonePlayer||
            Application.platform == RuntimePlatform.Android||isIphone)
        {
            defaultSelected = PlatformManager.Platforms.AndroidTouch;
            if (TouchCanvas != null)
            {
                if (!hasControllers)
                {
                    TouchCanvas.SetActive(true);
                }
            }

            // If the scan found a controller, the platform it set is kept and only the touch UI is
            // hidden.
            if (!hasControllers)
            {
                Selected = PlatformManager.Platforms.AndroidTouch;
                PlatformManager.Platform = PlatformManager.Platforms.AndroidTouch;
                HandleKeyTypeConvertors(true);
                HandleTouchUI(true);
                onPlatformChanged?.Invoke();
            }
            else
            {
                HandleTouchUI(false);
            }
        }
    }

    private void OnEnable()
    {
        // Register the device change notification.
        InputSystem.onDeviceChange += InputSystem_onDeviceChange;
    }


    /// <summary>
    /// Needs a HideOrShowTouchManager in the scene; it stores the flag there and asks that manager
    /// to redraw.
    /// </summary>
    private void HandleTouchUI(bool ShowTouchUI)
    {
        HideOrShowTouchManager hideOrShowTouchManager = FindObjectOfType<HideOrShowTouchManager>();
        hideOrShowTouchManager.ShowTouchUI = ShowTouchUI;
        hideOrShowTouchManager.UpdateTouchUI();
    }

    private void OnDisable()
    {
        InputSystem.onDeviceChange -= InputSystem_onDeviceChange;
    }

    // Handle device connection and disconnection here.
    private void InputSystem_onDeviceChange(InputDevice device, InputDeviceChange change)
    {
        // Only Added and Removed are handled; other changes such as reconnects are ignored.
        if (change == InputDeviceChange.Added)
        {
            if (device.name.ToLower().Contains("xbox") ||
                    device.name.ToLower().Contains("controllerwindows") ||
                    isSteamDeck)
            {
                PlatformManager.Platform = PlatformManager.Platforms.Xbox;
                // Platform is always written, but the UI swap runs only when Selected changes; the
                // event fires either way.
                if (Selected != PlatformManager.Platforms.Xbox)
                {
                    Selected = PlatformManager.Platforms.Xbox;
                    HandleKeyTypeConvertors(false);
                    if (TouchCanvas != null)
                    {
                        TouchCanvas.SetActive(false);
                    }
                    if(Application.platform == RuntimePlatform.IPhonePlayer ||
                        Application.platform == RuntimePlatform.Android ||isIphone)
                    {
                        HandleTouchUI(false);
                    }
                }
                onPlatformChanged?.Invoke();
            }
            else if(device.name.ToLower().Contains("playstation") ||
                        device.name.ToLower().Contains("dualsense"))
            {
                PlatformManager.Platform = PlatformManager.Platforms.PlayStation;
                if (Selected != PlatformManager.Platforms.PlayStation)
                {
                    Selected = PlatformManager.Platforms.PlayStation;
                    HandleKeyTypeConvertors(false);
                    if (TouchCanvas != null)
                    {
                        TouchCanvas.SetActive(false);
                    }
                    if (Application.platform == RuntimePlatform.IPhonePlayer ||
                        Application.platform == RuntimePlatform.Android)
                    {
                        HandleTouchUI(false);
                    }
                }
                onPlatformChanged?.Invoke();
            }
        }
        else if (change == InputDeviceChange.Removed)
        {
            // Any removed device lands here, not only controllers; on mobile, a controller
            // platform chosen earlier brings the touch UI back.
            if(Selected ==PlatformManager.Platforms.PlayStation)
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer ||
                        Application.platform == RuntimePlatform.Android || isIphone)
                {
                    HandleTouchUI(true);
                }
            }
            else if (Selected == PlatformManager.Platforms.Xbox)
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer ||
                        Application.platform == RuntimePlatform.Android || isIphone)
                {
                    HandleTouchUI(true);
                }
            }

            // The pause canvas is opened on every removal if an AllCanvasManager exists in the
            // scene.
            AllCanvasManager allCanvasManager = FindObjectOfType<AllCanvasManager>();
            if (allCanvasManager != null)
            {
                allCanvasManager.GetPauseCanvas().SetActive(true);
            }
            // A nonzero defaultSelected (5 on mobile) restores that platform, and Selected with it
            // so that the next controller swaps the UI again. Otherwise keyboard is chosen if any
            // device name contains "keyboard". With no keyboard, Platform is left unchanged.
            if (defaultSelected != 0)
            {
                PlatformManager.Platform = defaultSelected;
                Selected = defaultSelected;
                HandleKeyTypeConvertors(false);
                if (TouchCanvas != null)
                {
                    TouchCanvas.SetActive(true);
                }
                onPlatformChanged?.Invoke();
            }
            else
            {
                // Each device whose name contains keyboard repeats the assignment and raises the
                // event again; Platform becomes 0 (Windows).
                foreach (InputDevice inputDevice in InputSystem.devices)
                {
                    if (inputDevice.name.ToLower().Contains("keyboard"))
                    {
                        PlatformManager.Platform = PlatformManager.Platforms.Windows;
                        if (Selected != PlatformManager.Platforms.Windows)
                        {
                            Selected = PlatformManager.Platforms.Windows;
                            HandleKeyTypeConvertors(false);
                            if (TouchCanvas != null)
                            {
                                TouchCanvas.SetActive(false);
                            }
                        }
                        onPlatformChanged?.Invoke();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calls from Start always refresh; calls from device changes are skipped on Steam Deck.
    /// </summary>
    void HandleKeyTypeConvertors(bool FromStart)
    {
        if (!FromStart)
        {
            if (isSteamDeck)
            {
                return;
            }
        }
        StartCoroutine(GetKeyTypeConverter());
    }

    /// <summary>
    /// Waits one frame before searching, so objects activated in the same frame as the switch are
    /// included; FindObjectsOfType returns only active objects.
    /// </summary>
    IEnumerator GetKeyTypeConverter()
    {
        yield return null;
        KeyTypeConverter[] keyTypeConvertors = FindObjectsOfType<KeyTypeConverter>();
        foreach(KeyTypeConverter keyTypeConverter in keyTypeConvertors)
        {
            StartCoroutine(UpdateKeySprite(keyTypeConverter));
        }
    }

    /// <summary>
    /// A second frame of delay, so each sprite updates two frames after HandleKeyTypeConvertors was
    /// called.
    /// </summary>
    IEnumerator UpdateKeySprite(KeyTypeConverter keyTypeConverter)
    {
        yield return null;
        keyTypeConverter.UpdateKeySprite();
    }

    /// <summary>
    /// Static analytics hook carrying an event name, a parameter key and a value;
    /// UnityAnalyticsManager subscribes to it.
    /// </summary>
    public delegate void OnHandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue);
    public static event OnHandleAnalytics onHandleAnalytics;

    /// <summary>
    /// Raises onHandleAnalytics; with no subscribers nothing happens.
    /// </summary>
    void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        onHandleAnalytics?.Invoke(CustomEventName, CustomEventKey, CustomEventValue);
    }
}
