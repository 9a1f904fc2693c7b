/*
 * Runs the in-city settings screen through gamepad or keyboard input. Enabling it pauses time,
 * loads the stored values into five scrollbars and puts the player into dialog mode, while Close,
 * Switch and SwitchLeft hand control to the game or to another canvas. Each frame Update reads the
 * stick to move a row selection from 0 to 5 and to step the selected value, and a held Interact
 * fills a ring that leaves for another scene after two unscaled seconds. Each change is written to
 * SystemPlayerDataForPrefs.current, announced through the static events and saved one frame later
 * by a coroutine. Row 5 is the language dropdown, which blocks stick input while it is open.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Tables;

public class SettingsMainCityManager : MonoBehaviour
{
    /// <summary>
    /// Created in Awake so it exists before OnEnable enables its SettingsScreen map, because Unity
    /// runs OnEnable before Start.
    /// </summary>
    private PlayerInputActions playerInputActions;
    /// <summary>
    /// Looked up lazily in OnEnable, and Close relies on that, so the screen must have been enabled
    /// before Close can run.
    /// </summary>
    private PlayerController playerController;
    /// <summary>
    /// True while Interact is held; Update counts CurrentQuitTime down only while both this and
    /// isOpen are set.
    /// </summary>
    private bool hasStartedQuitting = false;
    /// <summary>
    /// Seconds of unscaled time that Interact must be held before the screen leaves the city scene.
    /// </summary>
    private float TotalQuitTime = 2;
    private float CurrentQuitTime;
    /// <summary>
    /// Set by OnEnable and cleared only by Close; Update does nothing while it is false.
    /// </summary>
    private bool isOpen = false;
    /// <summary>
    /// Its fillAmount shows quit progress from 0 to 1 and is reset to 0 whenever the hold stops or
    /// the screen is left.
    /// </summary>
    public Image InteractKey;
    /// <summary>
    /// Selected row: -1 means none yet, otherwise 0 to 5, where 0 to 4 match the Scrollbars indices
    /// and 5 is the language dropdown; InstructionPanels is indexed by the same number, so it needs
    /// an entry for each of 0 to 5.
    /// </summary>
    public int SelectedOption = -1;
    /// <summary>
    /// Row held before the last move, used to hide its instruction panel; -1 means there is none to
    /// hide.
    /// </summary>
    private int OldSelected = -1;
    /// <summary>
    /// Seconds between stick moves or steps, so a held stick repeats at this rate instead of firing
    /// every frame.
    /// </summary>
    public float TimeDelay;

    /// <summary>
    /// Index 0: Music
    /// Index 1: Sfx
    /// Index 2: Bird
    /// Index 3: Difficulty
    /// Index 4: Rain SFX
    /// </summary>
    public List<Scrollbar> Scrollbars;
    /// <summary>
    /// Opened by Interact on row 5 and hidden by the first Close while it is open.
    /// </summary>
    public Dropdown LanguageDropdown;

    /// <summary>
    /// 0: Music Instruction
    /// 1: Sfx Instruction 
    /// 2: Bird Instruction
    /// 3: Difficulty Instruction
    /// </summary>
    public List<GameObject> InstructionPanels;

    #region AUDIO
    public AudioSource Music;
    public AudioSource BirdsSFX;
    /// <summary>
    /// Remaining repeat delay; a stick move is taken only once this reaches 0 or less.
    /// </summary>
    private float CurrentTimeDelay = 0;
    /// <summary>
    /// Working value for the music and SFX rows, reloaded from the row's scrollbar whenever the
    /// selection changes.
    /// </summary>
    private float Volume;
    private float BirdsVolume;
    /// <summary>
    /// Scrollbar form of the stored integer difficulty: stored 0, 1 and 2 map to 0, 0.5 and 1.
    /// </summary>
    private float Difficulty;
    private float RainVolume;

    /// <summary>
    /// The AudioSource on this object; its volume is the SFX setting, and it is played as audible
    /// feedback on moves and steps.
    /// </summary>
    private AudioSource sfxAudioSource;
    #endregion

    /// <summary>
    /// While true, stick input is ignored and Close hides the dropdown instead of the screen.
    /// </summary>
    private bool isLanguageDropDownOpen = false;

    public delegate void OnVolumeChange(AudioType audioType, float newVolume);
    /// <summary>
    /// Static, so subscribers get changes from any instance and must remove themselves; raised with
    /// the AudioType and the new volume in 0 to 1.
    /// </summary>
    public static event OnVolumeChange onVolumeChange;

    public delegate void OnDifficultyUpdate();
    /// <summary>
    /// Raised after the new difficulty is stored, so handlers can read it from
    /// SystemPlayerDataForPrefs.current.
    /// </summary>
    public static event OnDifficultyUpdate onDifficultyUpdate;


    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {

        sfxAudioSource = GetComponent<AudioSource>();
        Volume = SystemPlayerDataForPrefs.current.SFXVolume;
        BirdsVolume = SystemPlayerDataForPrefs.current.BirdVolume;
        // The stored difficulty is divided by 2 to fit the 0..1 scrollbar.
        Difficulty = SystemPlayerDataForPrefs.current.Difficulty / 2f;
        RainVolume = SystemPlayerDataForPrefs.current.RainVolume;

        // The values are written before the listeners below are added, so these first writes
        // neither run the handlers nor trigger a save.
        sfxAudioSource.volume = Volume;
        BirdsSFX.volume = BirdsVolume;
        // The music row mirrors the Music source's current volume rather than a stored value.
        Scrollbars[0].value = Music.volume;
        Scrollbars[1].value = sfxAudioSource.volume;
        Scrollbars[2].value = BirdsSFX.volume;
        Scrollbars[3].value = Difficulty;
        Scrollbars[4].value = RainVolume;

        // Dragging a scrollbar goes through the same Update* methods as a stick step, so both
        // paths store, announce and save the same way.
        Scrollbars[0].onValueChanged.AddListener(delegate (float value) { MusicVolumeOnChangeHandler(value); });
        Scrollbars[1].onValueChanged.AddListener(delegate (float value) { SFXVolumeOnChangeHandler(value); });
        Scrollbars[2].onValueChanged.AddListener(delegate (float value) { BirdsVolumeOnChangeHandler(value); });
        Scrollbars[3].onValueChanged.AddListener(delegate (float value) { DifficultyChangeHandler(value); });
        Scrollbars[4].onValueChanged.AddListener(delegate (float value) { RainVolumeOnChangeHandler(value); });


        // Subscribed once for the object's lifetime and removed in OnDestroy; the map itself is
        // enabled and disabled as the screen opens and closes.
        playerInputActions.SettingsScreen.Interact.started += Interact_started;
        playerInputActions.SettingsScreen.Interact.performed += Interact_performed;
        playerInputActions.SettingsScreen.Interact.canceled += Interact_canceled;
        playerInputActions.SettingsScreen.Close.performed += Close_performed;
        playerInputActions.SettingsScreen.Switch.performed += Switch_performed;
        playerInputActions.SettingsScreen.SwitchLeft.performed += SwitchLeft_performed;
    }

    private void Interact_performed(InputAction.CallbackContext obj)
    {
        Debug.Log("SelectedOption: " + SelectedOption + " | !isLanguageDropDownOpen: " + !isLanguageDropDownOpen);
        // Only row 5 reacts to a completed Interact, and only while the dropdown is closed, so a
        // second press does not reopen it.
        if (SelectedOption == 5 && !isLanguageDropDownOpen)
        {
            Debug.Log("Do something");
            LanguageDropdown.Show();
            isLanguageDropDownOpen = true;
        }
    }

    private void Switch_performed(InputAction.CallbackContext obj)
    {
        // Resets the hold-to-quit state so a half-filled ring does not carry over to the next
        // opening.
        CurrentQuitTime = TotalQuitTime;
        hasStartedQuitting = false;
        InteractKey.fillAmount = 0;

        // Hands input to the PauseManager map of this same PlayerInputActions instance, then shows
        // the pause canvas and hides this one; timeScale is left as it is.
        playerInputActions.SettingsScreen.Disable();
        playerInputActions.PauseManager.Enable();
        FindObjectOfType<AllCanvasManager>().GetPauseCanvas().SetActive(true);
        gameObject.SetActive(false);
    }

    private void SwitchLeft_performed(InputAction.CallbackContext obj)
    {
        CurrentQuitTime = TotalQuitTime;
        hasStartedQuitting = false;
        InteractKey.fillAmount = 0;

        playerInputActions.SettingsScreen.Disable();
        playerInputActions.PauseManager.Enable();
        // Same handover as Switch_performed, but to the NPC list canvas.
        FindObjectOfType<AllCanvasManager>().GetNPCListCanvas().SetActive(true);
        gameObject.SetActive(false);
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        // Close works in layers: with the dropdown open it only hides the dropdown, and a second
        // Close closes the screen.
        if (isLanguageDropDownOpen)
        {
            isLanguageDropDownOpen = false;
            LanguageDropdown.Hide();
            return;
        }
        else
        {
            isOpen = false;
            isLanguageDropDownOpen = false;

            hasStartedQuitting = false;
            CurrentQuitTime = TotalQuitTime;
            InteractKey.fillAmount = 0;

            // Undoes the pause set in OnEnable and ends the dialog mode started there.
            Time.timeScale = 1;
            playerController.HandleDialogHiding();

            playerInputActions.SettingsScreen.Disable();
            InteractKey.fillAmount = 0;
            if (gameObject != null)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void Interact_canceled(InputAction.CallbackContext obj)
    {
        hasStartedQuitting = false;
        InteractKey.fillAmount = 0;
    }

    private void Interact_started(InputAction.CallbackContext obj)
    {
        // Each Interact press restarts the quit countdown from TotalQuitTime.
        hasStartedQuitting = true;
        CurrentQuitTime = TotalQuitTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpen)
        {
            if (hasStartedQuitting)
            {
                // Unscaled time is used because the screen runs at timeScale 0. Example: after 0.5
                // s held, CurrentQuitTime is 1.5 and the fill is (2 - 1.5) / 2 = 0.25.
                CurrentQuitTime -= Time.unscaledDeltaTime;
                InteractKey.fillAmount = (TotalQuitTime - CurrentQuitTime) / TotalQuitTime;

                if (CurrentQuitTime <= 0)
                {
                    // The pause is lifted before the scene change so the loaded scene does not
                    // start at timeScale 0.
                    Time.timeScale = 1;
                    SceneManager.LoadScene(1);
                    SceneManager.UnloadSceneAsync(3);
                }
            }


            // A direction counts only past 0.9 on an axis, so light tilts and diagonals, about 0.7
            // on each axis, are ignored.
            Vector2 input = playerInputActions.SettingsScreen.Select.ReadValue<Vector2>();
            if (CurrentTimeDelay <= 0 && input != Vector2.zero)
            {
                if (!isLanguageDropDownOpen)
                {
                    float yAxis = input.y;
                    // Down (negative y) moves to the next row and up moves to the previous one.
                    if (yAxis < -0.9 || yAxis > 0.9)
                    {
                        if (yAxis < -0.9)
                        {
                            OldSelected = SelectedOption;
                            SelectedOption++;
                            CurrentTimeDelay = TimeDelay;
                        }
                        else if (yAxis > 0.9)
                        {
                            OldSelected = SelectedOption;
                            SelectedOption--;
                            CurrentTimeDelay = TimeDelay;
                        }

                        // Clamping also settles the first move from -1: up gives -2 and down gives
                        // 0, and both end on row 0.
                        SelectedOption = Mathf.Clamp(SelectedOption, 0, 5);
                        if (OldSelected != SelectedOption)
                        {
                            if (OldSelected != -1)
                            {
                                InstructionPanels[OldSelected].SetActive(false);
                            }
                            InstructionPanels[SelectedOption].SetActive(true);
                            // Rows 0, 1, 3 and 4 load their scrollbar into Volume, rows 2, 3 and 4
                            // also load their own field, and row 5 has no scrollbar.
                            if (SelectedOption != 2 && SelectedOption != 5)
                            {
                                Volume = Scrollbars[SelectedOption].value;
                            }
                            if (SelectedOption == 2)
                            {
                                BirdsVolume = Scrollbars[SelectedOption].value;
                            }
                            if (SelectedOption == 3)
                            {
                                Difficulty = Scrollbars[SelectedOption].value;
                            }
                            if (SelectedOption == 4)
                            {
                                RainVolume = Scrollbars[SelectedOption].value;
                            }
                            if (SelectedOption == 5)
                            {
                                Debug.Log("Dropdown Selected");
                            }
                            sfxAudioSource.Play();
                        }
                    }

                    // Left and right step the selected row's value by 0.05 for volumes and 0.5 for
                    // difficulty, which gives difficulty three positions.
                    float xAxis = input.x;

                    if (xAxis < -0.9 || xAxis > 0.9)
                    {
                        if (xAxis < -0.9)
                        {
                            // Volume is stepped on every selected row except row 2, but only rows
                            // 0 and 1 read it below.
                            if (SelectedOption != -1 && SelectedOption != 2)
                            {
                                Volume -= 0.05f;
                            }
                            if (SelectedOption == 2)
                            {
                                BirdsVolume -= 0.05f;
                            }
                            if (SelectedOption == 3)
                            {
                                Difficulty -= 0.5f;
                            }
                            if (SelectedOption == 4)
                            {
                                RainVolume -= 0.05f;
                            }
                            // A horizontal push restarts the repeat delay even on row -1 or 5,
                            // where nothing is written back.
                            CurrentTimeDelay = TimeDelay;
                        }
                        else if (xAxis > 0.9)
                        {
                            if (SelectedOption != -1 && SelectedOption != 2)
                            {
                                Volume += 0.05f;
                            }
                            if (SelectedOption == 2)
                            {
                                BirdsVolume += 0.05f;
                            }
                            if (SelectedOption == 3)
                            {
                                Difficulty += 0.5f;
                            }
                            if (SelectedOption == 4)
                            {
                                RainVolume += 0.05f;
                            }
                            CurrentTimeDelay = TimeDelay;
                        }

                        // Example: difficulty 1 stepped right gives 1.5 and is clamped back to 1;
                        // difficulty 0.5 stepped left gives 0, which is stored as 0.
                        Volume = Mathf.Clamp(Volume, 0, 1);
                        BirdsVolume = Mathf.Clamp(BirdsVolume, 0, 1);
                        RainVolume = Mathf.Clamp(RainVolume, 0, 1);
                        Difficulty = Mathf.Clamp(Difficulty, 0, 1);

                        // Only rows 0 to 4 write back, each to its scrollbar, to its audio source
                        // where it has one, and to storage.
                        if (SelectedOption != -1 && SelectedOption != 5)
                        {
                            if (SelectedOption == 0)
                            {
                                Scrollbars[SelectedOption].value = Volume;
                                Music.volume = Volume;
                                UpdateMusicVolume(Volume);
                            }
                            if (SelectedOption == 1)
                            {
                                Scrollbars[SelectedOption].value = Volume;
                                sfxAudioSource.volume = Volume;
                                sfxAudioSource.Play();
                                UpdateSFXVolume(Volume);
                            }
                            if (SelectedOption == 4)
                            {
                                Scrollbars[SelectedOption].value = RainVolume;
                                sfxAudioSource.Play();
                                UpdateRainVolume(RainVolume);
                            }
                            if (SelectedOption == 3)
                            {
                                Scrollbars[SelectedOption].value = Difficulty;
                                sfxAudioSource.Play();
                                UpdateDifficulty(Difficulty);
                            }
                            if (SelectedOption == 2)
                            {
                                Scrollbars[SelectedOption].value = BirdsVolume;
                                // Row 2 previews the bird sound, activating it and starting it if
                                // it is not already playing; a step on any other row turns it off.
                                BirdsSFX.gameObject.SetActive(true);
                                BirdsSFX.volume = BirdsVolume;
                                if (!BirdsSFX.isPlaying)
                                {
                                    BirdsSFX.Play();
                                }
                                UpdateBirdVolume(BirdsVolume);
                            }
                            else
                            {
                                BirdsSFX.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
            else
            {
                // The delay counts down only on frames where no move is taken, using the unscaled
                // fixed step so it keeps running at timeScale 0.
                CurrentTimeDelay -= Time.fixedUnscaledDeltaTime;
            }
        }
    }

    private void OnEnable()
    {
        // Pauses the game while the screen is shown; Close and a completed quit hold set timeScale
        // back to 1.
        Time.timeScale = 0;
        playerInputActions.SettingsScreen.Enable();

        // Reloaded on each opening so the fields match the stored values rather than those left
        // from the last visit.
        Volume = SystemPlayerDataForPrefs.current.SFXVolume;
        BirdsVolume = SystemPlayerDataForPrefs.current.BirdVolume;
        Difficulty = SystemPlayerDataForPrefs.current.Difficulty / 2f;
        RainVolume = SystemPlayerDataForPrefs.current.RainVolume;

        Scrollbars[0].value = Music.volume;
        // On first activation OnEnable runs before Start, so the AudioSource may not be cached
        // yet.
        if (sfxAudioSource == null)
        {
            sfxAudioSource = GetComponent<AudioSource>();
        }
        Scrollbars[1].value = sfxAudioSource.volume;
        Scrollbars[2].value = BirdsSFX.volume;
        Scrollbars[3].value = Difficulty;
        Scrollbars[4].value = RainVolume;
        // Volume belongs to the selected row, as a row change sets it, so on the music row a push
        // adds to the music, not to the SFX value loaded above.
        if (SelectedOption == 0)
        {
            Volume = Music.volume;
        }

        if (playerController == null)
        {
            playerController = FindObjectOfType<PlayerController>();
        }
        // Puts the player into dialog mode; Close calls the matching HandleDialogHiding.
        playerController.HandleDialogShowing();
        isOpen = true;
    }

    /// <summary>
    /// Each Update* method keeps the same order: store the value, raise the event if it has
    /// subscribers, then start a save.
    /// </summary>
    void UpdateSFXVolume(float newVolume)
    {
        SystemPlayerDataForPrefs.current.SFXVolume = newVolume;
        if (onVolumeChange != null)
        {
            onVolumeChange(AudioType.SFX, newVolume);
        }

        // Each call starts its own coroutine, so several changes in one frame lead to that many
        // saves on the next frame.
        StartCoroutine(SavePrefs());
    }

    void UpdateBirdVolume(float newVolume)
    {
        SystemPlayerDataForPrefs.current.BirdVolume = newVolume;
        if (onVolumeChange != null)
        {
            onVolumeChange(AudioType.BIRD, newVolume);
        }

        StartCoroutine(SavePrefs());
    }

    void UpdateMusicVolume(float newVolume)
    {
        SystemPlayerDataForPrefs.current.MusicVolume = newVolume;
        if (onVolumeChange != null)
        {
            onVolumeChange(AudioType.MUSIC, newVolume);
        }

        StartCoroutine(SavePrefs());
    }

    void UpdateRainVolume(float newVolume)
    {
        SystemPlayerDataForPrefs.current.RainVolume = newVolume;
        if (onVolumeChange != null)
        {
            onVolumeChange(AudioType.RAIN, newVolume);
        }

        StartCoroutine(SavePrefs());
    }

    void UpdateDifficulty(float _Difficulty)
    {
        // Converts back to the stored integer: 0.5 * 2 gives 1 and 1 * 2 gives 2.
        SystemPlayerDataForPrefs.current.Difficulty = (int)(_Difficulty * 2);
        if (onDifficultyUpdate != null)
        {
            onDifficultyUpdate();
        }
        StartCoroutine(SavePrefs());
    }

    public void SFXVolumeOnChangeHandler(float value)
    {
        // Called from the scrollbar listener added in Start; the clamped value is sent to the
        // audio source and to storage.
        Volume = Mathf.Clamp(value, 0, 1);
        Scrollbars[1].value = value;
        sfxAudioSource.volume = Volume;
        sfxAudioSource.Play();
        UpdateSFXVolume(Volume);
    }

    public void BirdsVolumeOnChangeHandler(float value)
    {
        BirdsVolume = Mathf.Clamp(value, 0, 1);
        Scrollbars[2].value = value;
        BirdsSFX.volume = BirdsVolume;
        if (!BirdsSFX.isPlaying)
        {
            // Started only when not already playing, so repeated drags do not restart the loop.
            BirdsSFX.Play();
        }
        UpdateBirdVolume(BirdsVolume);
    }

    public void MusicVolumeOnChangeHandler(float value)
    {
        // Music and SFX share the Volume field, so after a drag it holds whichever of the two was
        // dragged last.
        Volume = Mathf.Clamp(value, 0, 1);
        Scrollbars[0].value = value;
        Music.volume = Volume;
        UpdateMusicVolume(Volume);
    }

    void DifficultyChangeHandler(float value)
    {

    }

    public void RainVolumeOnChangeHandler(float value)
    {
        // The rain setting has no audio source here, so the change reaches listeners only through
        // onVolumeChange.
        RainVolume = Mathf.Clamp(value, 0, 1);
        Scrollbars[4].value = value;
        UpdateRainVolume(RainVolume);
    }

    IEnumerator SavePrefs()
    {
        // yield null resumes on the next frame even at timeScale 0, so the save still happens
        // while the game is paused.
        yield return null;
        FindObjectOfType<PlayerPrefStorageManager>().SavePrefs();
    }

    private void OnDisable()
    {
        // Stops the bird preview whenever the screen is hidden, whether by switching, closing or
        // leaving the scene.
        if (BirdsSFX != null)
        {
            BirdsSFX.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the flag so stick input resumes and the next Close closes the screen instead of the
    /// dropdown.
    /// </summary>
    public void LanguageDropDownClosed()
    {
        isLanguageDropDownOpen = false;
    }

    private void OnDestroy()
    {
        // Removes exactly the handlers added in Start, one for one.
        playerInputActions.SettingsScreen.Interact.started -= Interact_started;
        playerInputActions.SettingsScreen.Interact.performed -= Interact_performed;
        playerInputActions.SettingsScreen.Interact.canceled -= Interact_canceled;
        playerInputActions.SettingsScreen.Close.performed -= Close_performed;
        playerInputActions.SettingsScreen.Switch.performed -= Switch_performed;
        playerInputActions.SettingsScreen.SwitchLeft.performed -= SwitchLeft_performed;
    }
}
