/*
 * Fills a dropdown with the available locale names each time it is enabled and pre-selects the
 * current locale. GetDropDownValue then applies whichever entry is chosen.
 */
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour
{
    //Dropdown menu for selecting language
    public Dropdown dropdown;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    
    /// <summary>
    ///Function for getting the value selected for the language
    /// </summary>
    public void GetDropDownValue()
    {
        Debug.Log("GetDropDownValue called");
        // The dropdown index is used directly as a locale list index. This works because
        // GetAvailableLocales added the options in the order of the available locales.
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[dropdown.value];
    }

    private void OnEnable()
    {
        GetAvailableLocales();
    }

    public void GetAvailableLocales()
    {
        dropdown.options.Clear();
        var count = 0;
        var selectedLocale = 0;


        foreach (var locale in UnityEngine.Localization.Settings.LocalizationSettings.Instance.GetAvailableLocales().Locales)
        {
            // This compares the selected locale's object name with each LocaleName. If nothing
            // matches, index 0 stays selected.
            if (UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocale.name == locale.LocaleName)
                selectedLocale = count;
            dropdown.options.Add(new Dropdown.OptionData() { text = locale.LocaleName });
            count++;
        }
        dropdown.value = selectedLocale;
    }
}
