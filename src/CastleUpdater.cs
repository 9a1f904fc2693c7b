/*
 * Keeps a building's sprite in step with the lowest upgrade level among its linked UpgradeManager
 * objects. CheckForUpdate finds that minimum. When it differs from the stored state, it calls
 * UpdateCastleTo to swap the sprite, then sends a localized bat notification, an analytics event
 * and an achievement through scene-wide lookups. The church and castle paths number stages
 * differently: the church reports the level plus one, while the castle reports the level itself
 * and enables a matching bat NPC.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class CastleUpdater : MonoBehaviour
{
    public string SaveId;
    public int CastleSelectedState;
    public bool isChurch;
    public List<Sprite> CastleSprites;
    public List<UpgradeManager> upgradeManagers;
    public List<GameObject> BatNPC;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void UpdateCastleTo(int state)
    {
        CastleSelectedState = state;

        if (spriteRenderer == null)
        {
            // Fetched again here in case this runs before Start has assigned the renderer.
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        // state indexes CastleSprites directly, so it must lie within the list's range.
        spriteRenderer.sprite = CastleSprites[state];
    }
    private void HandleNotification(string message)
    {
        UnityEngine.Object.FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }
    public void CheckForUpdate()
    {
        // -1 marks that no level has been seen yet; after the loop it holds the lowest
        // UpgradeLevel, e.g. levels 3, 2, 4 give 2.
        int min = -1;

        foreach (var manager in upgradeManagers)
        {
            if (min == -1)
            {
                min = manager.UpgradeLevel;
            }
            else if (min != manager.UpgradeLevel)
            {
                min = Mathf.Min(min, manager.UpgradeLevel);
            }
        }

        if (min != CastleSelectedState)
        {
            UpdateCastleTo(min);
            // With min 2, the church path shows "3" and unlocks church stage 3, while the castle
            // path shows "2", enables BatNPC[1] and unlocks castle stage 2.
            if (isChurch)
            {
                var message = new LocalizedString("MainCityUI", "church_upgrade_message");
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("num", (min + 1).ToString());
                message.Arguments = new object[] { data };
                HandleBatNotification(message.GetLocalizedString());
                HandleAnalytics("CHURCHUPGRADE", "STAGE", (min + 1).ToString());
                UnlockAchievement(2, min + 1);
                return;
            }
            var _message = new LocalizedString("MainCityUI", "castle_upgrade_message");
            Dictionary<string, string> data2 = new Dictionary<string, string>();
            data2.Add("num", min.ToString());
            _message.Arguments = new object[] { data2 };
            HandleBatNotification(_message.GetLocalizedString());
            HandleAnalytics("CASTLEUPGRADE", "STAGE", (min).ToString());
            BatNPC[min-1].SetActive(true);
            UnlockAchievement(1, min);
        }
    }

    /// <summary>
    /// type 1 routes to the castle handler and 2 to the church handler; any other value does
    /// nothing.
    /// </summary>
    private void UnlockAchievement(int type,int _stage)
    {
        AchievementTracker achievementTracker = UnityEngine.Object.FindObjectOfType<AchievementTracker>();
        if (type == 1)
        {
            achievementTracker.HandleCastleUpgrade(_stage);
        }
        else if (type == 2)
        {
            achievementTracker.HandleChurchUpgrade(_stage);
        }
    }
    private void HandleBatNotification(string message) {
        UnityEngine.Object.FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }

    private void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        UnityEngine.Object.FindObjectOfType<UnityAnalyticsManager>().TriggerAnalytics(CustomEventName, CustomEventKey, CustomEventValue);
    }
}
