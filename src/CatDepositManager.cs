/*
 * Handles feeding the cat whenever this object is enabled. It takes one Fish Fillet from the
 * player's items, shows a localized consumption message, lets CatPetting stop meowing and show its
 * heart, reports the petting to AchievementTracker and hides the marker; without a fillet it only
 * shows a localized request. The object turns itself off again in both cases, so each later enable
 * is a fresh attempt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class CatDepositManager : MonoBehaviour
{

    public CatPetting catPetting;
    public GameObject MarkerParent;

    void HandleNotification(string message)
    {
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }
    private void OnEnable(){
        PlayerController playerController = FindObjectOfType<PlayerController>();
        ItemManager itemManager = playerController.GetComponent<ItemManager>();
        if(itemManager.hasItem("Fish Fillet")){
            // Depositable Item
            itemManager.RemoveItems("Fish Fillet", 1);
            string fishFilletLabel = new LocalizedString() { TableReference = "ItemsCollection", TableEntryReference = "Fish Fillet" }.GetLocalizedString();

            var localizeString = new UnityEngine.Localization.LocalizedString() { TableReference = "MainCityUI", TableEntryReference = "itemconsumemessagemultiple" };
            // The message arguments are a named dictionary, so the table entry fills itemname with
            // the localized fillet label and num with 1.
            localizeString.Arguments = new object[] { new Dictionary<string, string> { { "itemname", fishFilletLabel }, { "num", (1).ToString() } } };
            HandleNotification(localizeString.GetLocalizedString());
            
            

            // For semi-repeatable petting
            catPetting.PauseMeow();

            // for achievements
            FindObjectOfType<AchievementTracker>().HandleCatPetting();

            // For marker handling
            if (MarkerParent!=null)
            {
                MarkerParent.SetActive(false);
            }
            

            // For indication in scene
            gameObject.SetActive(false);

        }else{
            var localizeString = new UnityEngine.Localization.LocalizedString() { TableReference = "MainCityUI", TableEntryReference = "needfishfilletmessage" };
            HandleNotification(localizeString.GetLocalizedString());
        }
        gameObject.SetActive(false);

    }
    
}
