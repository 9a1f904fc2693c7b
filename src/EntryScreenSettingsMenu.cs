/*
 * Runs the entry screen's settings page, which has three rows: 0 is music, 1 is sound effects and
 * 2 is language. Up and down on Select move between rows and show each row's instruction panel.
 * Left and right step a shared Volume by 0.05 and write it to that row's scrollbar, its audio
 * source and the saved prefs. Dragging a scrollbar goes through the same handlers. Close hides an
 * open dropdown first; otherwise it hands control back to EntryScreenOptionsSelector. Starting
 * values come from SystemPlayerDataForPrefs.current, or from the loaded event if prefs are not
 * ready yet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

//EntryScreenSettingsMenu

public class EntryScreenSettingsMenu : MonoBehaviour
{
    /// <summary>
    /// A value of -1 means no row is highlighted yet, so the first move has no instruction panel to
    /// hide.
    /// </summary>
    private int OldSelected = -1;

    public bool isOpen;
    public int SelectedOption;
    public GameObject SelectionPanel;
    public float TimeDelay;
    public List<Scrollbar> Scrollbars;
    public Dropdown languageDropdown;
    public List<GameObject> InstructionPanels;

    public AudioSource Music;
    float CurrentTimeDelay = 0;
    /// <summary>
    /// Working level for whichever slider is highlighted. Both sliders share it, so it is re-read
    /// from the scrollbar each time the row changes.
    /// </summary>
    float Volume;
    AudioSource sfxAudioSource;

    /// <summary>
    /// While true, navigation is ignored and Close hides the dropdown instead of leaving the page.
    /// </summary>
    private bool isLanguageDropDownOpen;
    private PlayerInputActions playerInputActions;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        sfxAudioSource = GetComponent<AudioSource>();
        // Prefs may still be null when Start runs. In that case the loaded event applies the saved
        // values later.
        if (SystemPlayerDataForPrefs.current != null)
        {
            Volume = SystemPlayerDataForPrefs.current.SFXVolume;
            Music.volume = SystemPlayerDataForPrefs.current.MusicVolume;
            sfxAudioSource.volume = SystemPlayerDataForPrefs.current.SFXVolume;

            Scrollbars[0].value = SystemPlayerDataForPrefs.current.MusicVolume;
            Scrollbars[1].value = SystemPlayerDataForPrefs.current.SFXVolume;
        }
        else
        {
            PlayerPrefStorageManager.onPlayerPrefStorageManagerLoaded += PlayerPrefStorageManager_onPlayerPrefStorageManagerLoaded;
        }

        // When prefs were null, Volume is still its default of zero here, so the sound effects
        // source starts silent until the loaded event fills it in.
        sfxAudioSource.volume = Volume;

        Scrollbars[0].value = Music.volume;
        // These scrollbar writes happen before the listeners below are attached, so setting up the
        // page does not save prefs.
        Scrollbars[1].value = sfxAudioSource.volume;
        // The menu opens on the music row, so left and right start from the music level.
        Volume = Scrollbars[0].value;

        // From here on, every scrollbar change calls a handler that clamps, applies and saves the
        // value. This includes the changes Update makes with left and right.
        Scrollbars[0].onValueChanged.AddListener(delegate
        {
            MusicVolumeOnChangeHandler(Scrollbars[0].value);
        });

        Scrollbars[1].onValueChanged.AddListener(delegate
        {
            SFXVolumeOnChangeHandler(Scrollbars[1].value);
        });

        playerInputActions.EntryScreenOptions.Close.performed += Close_performed;
        playerInputActions.EntryScreenOptions.Interact.performed += Interact_performed;
    }

    private void PlayerPrefStorageManager_onPlayerPrefStorageManagerLoaded()
    {
        Volume = SystemPlayerDataForPrefs.current.SFXVolume;
        Music.volume = SystemPlayerDataForPrefs.current.MusicVolume;
        sfxAudioSource.volume = SystemPlayerDataForPrefs.current.SFXVolume;

        Scrollbars[0].value = SystemPlayerDataForPrefs.current.MusicVolume;
        Scrollbars[1].value = SystemPlayerDataForPrefs.current.SFXVolume;
    }

    private void Interact_performed(InputAction.CallbackContext obj)
    {
        // Only the language row responds to Interact.
        if (SelectedOption == 2 && !isLanguageDropDownOpen) //Language selection
        {
            languageDropdown.Select();
            languageDropdown.Show();
            isLanguageDropDownOpen = true;
        }
    }

    public void LanguageDropDownClosed()
    {
        // Clearing the flag lets Update accept navigation again.
        isLanguageDropDownOpen = false;
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            if (isLanguageDropDownOpen)
            {
                // The first Close only hides the dropdown; a second Close leaves the page.
                isLanguageDropDownOpen = false;
                languageDropdown.Hide();
            }
            else
            {
                isLanguageDropDownOpen = false;
                HandleBackButtonClick();
            }
        }
    }

    private void OnEnable()
    {
        playerInputActions.EntryScreenOptions.Enable();
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpen)
        {
            Vector2 input = playerInputActions.EntryScreenOptions.Select.ReadValue<Vector2>();
            // A press starts a TimeDelay cooldown. The else branch counts it down while cooling or
            // while the stick is idle, so holding the stick repeats once per TimeDelay.
            if (CurrentTimeDelay <= 0 && input != Vector2.zero)
            {
                if (!isLanguageDropDownOpen)
                {
                    float yAxis = input.y;
                    // Only deflection past 0.9 counts, so a slight tilt does nothing.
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

                        // For example, pressing down on row 2 gives 3, which clamps back to 2.
                        // OldSelected then equals SelectedOption, so no panel change or sound
                        // follows.
                        SelectedOption = Mathf.Clamp(SelectedOption, 0, 2);

                        if (OldSelected != SelectedOption)
                        {
                            if (OldSelected != -1)
                                InstructionPanels[OldSelected].SetActive(false);
                            InstructionPanels[SelectedOption].SetActive(true);

                            // Left and right continue from the newly highlighted slider's level.
                            // Row 2 has no scrollbar.
                            if (SelectedOption != 2)
                                Volume = Scrollbars[SelectedOption].value;

                            sfxAudioSource.Play();
                        }
                    }

                    float xAxis = input.x;
                    // Both axes are tested in the same frame, so a diagonal can change the row and
                    // then step the new row's volume.
                    if (xAxis < -0.9 || xAxis > 0.9)
                    {
                        if (xAxis < -0.9)
                        {
                            if (SelectedOption != -1 && SelectedOption != 2)
                                Volume -= 0.05f;
                            CurrentTimeDelay = TimeDelay;
                        }
                        else if (xAxis > 0.9)
                        {
                            if (SelectedOption != -1 && SelectedOption != 2)
                                Volume += 0.05f;
                            CurrentTimeDelay = TimeDelay;
                        }

                        // For example, 0.98 + 0.05 = 1.03, which clamps to 1.
                        Volume = Mathf.Clamp(Volume, 0f, 1f);

                        if (SelectedOption != -1 && SelectedOption != 2)
                        {
                            // Setting the value fires the scrollbar's listener, which re-clamps
                            // Volume to 0.01..1 and saves. So at 0.05, pressing left gives 0 here,
                            // but the lines below see 0.01.
                            Scrollbars[SelectedOption].value = Volume;

                            if (SelectedOption == 0)
                            {
                                Music.volume = Volume;
                                UpdateMusicVolume(Volume);
                            }
                            if (SelectedOption == 1)
                            {
                                sfxAudioSource.volume = Volume;
                                // Playing the sound effects source lets the player hear the new
                                // level.
                                sfxAudioSource.Play();
                                UpdateSFXVolume(Volume);
                            }
                        }
                    }
                }
            }
            else
                CurrentTimeDelay -= Time.deltaTime;
        }
    }

    /**********************************************
	Method Name : UpdateSFXVolume
	Assumptions : None
	Parameters : None
 	Returns : Nothing
	***********************************************/
    void UpdateSFXVolume(float newVolume)
    {
        // Every change writes the whole prefs store at once through PlayerPrefStorageManager.
        SystemPlayerDataForPrefs.current.SFXVolume = newVolume;
        FindObjectOfType<PlayerPrefStorageManager>().SavePrefs();
    }

    /**********************************************
	Method Name : UpdateMusicVolume
	Assumptions : None
	Parameters : None
 	Returns : Nothing
	***********************************************/
    void UpdateMusicVolume(float newVolume)
    {
        SystemPlayerDataForPrefs.current.MusicVolume = newVolume;
        FindObjectOfType<PlayerPrefStorageManager>().SavePrefs();
    }


    /**********************************************
	Method Name : SFXVolumeOnChangeHandler
	Description : Change volume of the scrollbar based on scrollbar change
	Assumptions : None
	Parameters : float
 	Returns : Nothing
	***********************************************/
    public void SFXVolumeOnChangeHandler(float value)
    {
        // The audio source and the saved value never drop below 0.01, while the scrollbar keeps
        // the raw value. So a slider at 0 plays at 0.01.
        Volume = Mathf.Clamp(value, 0.01f, 1f);
        Scrollbars[1].value = value;
        sfxAudioSource.volume = Volume;
        sfxAudioSource.Play();

        UpdateSFXVolume(Volume);
    }

    public void MusicVolumeOnChangeHandler(float value)
    {
        Volume = Mathf.Clamp(value, 0.01f, 1f);
        Scrollbars[0].value = value;
        Music.volume = Volume;
        UpdateMusicVolume(Volume);
    }

    /**********************************************
    Method Name : HandleBackButtonClick
    Description : Back button functionality
    Assumptions : None
    Parameters : None
    Returns : Nothing
    ***********************************************/
    public void HandleBackButtonClick()
    {
        // Leaving the static event means this closed page no longer reacts to prefs loading. The
        // selection panel is then re-enabled and marked ready.
        PlayerPrefStorageManager.onPlayerPrefStorageManagerLoaded -= PlayerPrefStorageManager_onPlayerPrefStorageManagerLoaded;
        SelectionPanel.SetActive(true);
        SelectionPanel.GetComponent<EntryScreenOptionsSelector>().isReady = true;
        isOpen = false;
        // Deactivating this object runs OnDisable, which turns off the input map.
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        playerInputActions.EntryScreenOptions.Disable();
    }

    private void OnDestroy()
    {
        // Detaching matters because the handlers were attached in Start to an actions object this
        // component owns.
        playerInputActions.EntryScreenOptions.Close.performed -= Close_performed;
        playerInputActions.EntryScreenOptions.Interact.performed -= Interact_performed;
    }
}
