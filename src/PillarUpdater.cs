/*
 * Triggers a castle upgrade check and shows a localized notification naming the selected pillar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class PillarUpdater : MonoBehaviour
{
    public int SelectedPillar;
    public CastleUpdater castleUpdater;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void HandleNotification(string message)
    {
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }

    /// <summary>
    /// Returns without notifying when no castle updater is set. The pillar number is shown
    /// one-based: SelectedPillar 0 is passed as the string's num argument with the value 1.
    /// </summary>
    public void CheckForCastleUpgrade()
    {
        if(castleUpdater == null)
        {
            return;
        }

        castleUpdater.CheckForUpdate();

        LocalizedString localizedString = new LocalizedString("MainCityUI", "pillar_upgrade_message");
        var table = new Dictionary<string, string>
        {
            {"num",(SelectedPillar + 1).ToString() }
        };

        localizedString.Arguments = new object[] { table };

        HandleNotification(localizedString.GetLocalizedString());
    }
}
