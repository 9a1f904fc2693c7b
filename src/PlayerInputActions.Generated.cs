// The generated part of PlayerInputActions, in the shape of Unity's Input System code generator.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;

public partial class @PlayerInputActions : IInputActionCollection2, IDisposable
{
    /// <summary>
    /// Builds the whole asset from the embedded JSON, then resolves every map and action once and
    /// keeps them in m_ fields. The accessor structs below only read those fields and never search
    /// by name during use. Each map is found before its actions because every FindAction call runs
    /// on the map that was just stored.
    /// </summary>
    public @PlayerInputActions()
    {
        // The JSON lists 50 maps. Each action is either a Button or a Value, and Value actions
        // carry an expectedControlType: Axis for Player's Run, Vector2 for Movement and for every
        // Select. These map and action names are the keys that the lookups below search for. If a
        // name is renamed here and the matching string below is left unchanged, construction
        // throws, because every lookup passes throwIfNotFound: true.
        asset = InputActionAsset.FromJson(@"{
    ""name"": ""PlayerInputActions"",
    ""maps"": [
        {
            ""name"": ""Player"",
            ""actions"": [
                { ""name"": ""Run"", ""type"": ""Value"", ""expectedControlType"": ""Axis"" },
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Attack"", ""type"": ""Button"" },
                { ""name"": ""Movement"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Back"", ""type"": ""Button"" },
                { ""name"": ""Map"", ""type"": ""Button"" },
                { ""name"": ""Task"", ""type"": ""Button"" },
                { ""name"": ""ConsumePocketItem"", ""type"": ""Button"" },
                { ""name"": ""Inventory"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""Dialog"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Back"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""Crafting"",
            ""actions"": [
                { ""name"": ""Close"", ""type"": ""Button"" },
                { ""name"": ""AddToCraft"", ""type"": ""Button"" },
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Craft"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""BuySellTalkManager"",
            ""actions"": [
                { ""name"": ""Close"", ""type"": ""Button"" },
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" }
            ]
        },
        {
            ""name"": ""Exit"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""PauseManager"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Switch"", ""type"": ""Button"" },
                { ""name"": ""SwitchLeft"", ""type"": ""Button"" },
                { ""name"": ""Task"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""SettingsScreen"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Switch"", ""type"": ""Button"" },
                { ""name"": ""SwitchLeft"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""NPCListCanvas"",
            ""actions"": [
                { ""name"": ""Switch"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" },
                { ""name"": ""SwitchLeft"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""Upgrade"",
            ""actions"": [
                { ""name"": ""UpgradeItem"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""GameEndNotifier"",
            ""actions"": [
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""TaskNotificationCanvasManager"",
            ""actions"": [
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""Inventory"",
            ""actions"": [
                { ""name"": ""Close"", ""type"": ""Button"" },
                { ""name"": ""Drop"", ""type"": ""Button"" },
                { ""name"": ""Consume"", ""type"": ""Button"" },
                { ""name"": ""MoveToPocket"", ""type"": ""Button"" },
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Switch"", ""type"": ""Button"" },
                { ""name"": ""SwitchLeft"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""BuyManager"",
            ""actions"": [
                { ""name"": ""Close"", ""type"": ""Button"" },
                { ""name"": ""Buy"", ""type"": ""Button"" },
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" }
            ]
        },
        {
            ""name"": ""BusTicketManager"",
            ""actions"": [
                { ""name"": ""Close"", ""type"": ""Button"" },
                { ""name"": ""Buy"", ""type"": ""Button"" },
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" }
            ]
        },
        {
            ""name"": ""Customer"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""ItemExtractor"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""Marker"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Drop"", ""type"": ""Button"" },
                { ""name"": ""SendToPocket"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""MarkerManager"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Drop"", ""type"": ""Button"" },
                { ""name"": ""SendToPocket"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""CraftingItem"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Harvest"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""CarryableItem"",
            ""actions"": [
                { ""name"": ""Carry"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""WorkStarter"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""ChurchMiniGame"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""Trunk"",
            ""actions"": [
                { ""name"": ""Close"", ""type"": ""Button"" },
                { ""name"": ""TransferOne"", ""type"": ""Button"" },
                { ""name"": ""TransferAll"", ""type"": ""Button"" },
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Switch"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""WakeUp"",
            ""actions"": [
                { ""name"": ""Cancel"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""PlacementTable"",
            ""actions"": [
                { ""name"": ""Close"", ""type"": ""Button"" },
                { ""name"": ""ShowPlacementTiles"", ""type"": ""Button"" },
                { ""name"": ""ShowDeleteTiles"", ""type"": ""Button"" },
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" }
            ]
        },
        {
            ""name"": ""PlacementObject"",
            ""actions"": [
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Rotate"", ""type"": ""Button"" },
                { ""name"": ""Place"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""StudyTable"",
            ""actions"": [
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Research"", ""type"": ""Button"" },
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""UnlockItem"",
            ""actions"": [
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""PlacementObjectDelete"",
            ""actions"": [
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Delete"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""EntryScreenOptions"",
            ""actions"": [
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""StoryRun"",
            ""actions"": [
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""GiftTableManager"",
            ""actions"": [
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""BookDeposit"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""StallDeposit"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""AllCanvas"",
            ""actions"": [
                { ""name"": ""Close"", ""type"": ""Button"" },
                { ""name"": ""ShiftLeft"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""BookPickupManager"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""FishingMeterSlider"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""NotificationManager"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""PlayerDeathManager"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""SermonBeliever"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""SermonStarter"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""MainScreenCanvasManager"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""FishingStarter"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""Blueprint"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""PlowedLand"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""Gardening"",
            ""actions"": [
                { ""name"": ""Interact"", ""type"": ""Button"" },
                { ""name"": ""Close"", ""type"": ""Button"" },
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" }
            ]
        },
        {
            ""name"": ""Map"",
            ""actions"": [
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""WorkResultManager"",
            ""actions"": [
                { ""name"": ""Close"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""SplashScreenManager"",
            ""actions"": [
                { ""name"": ""any"", ""type"": ""Button"" }
            ]
        },
        {
            ""name"": ""DevModeListener"",
            ""actions"": [
                { ""name"": ""SendToPocket"", ""type"": ""Button"" },
                { ""name"": ""Switch"", ""type"": ""Button"" },
                { ""name"": ""SwitchLeft"", ""type"": ""Button"" },
                { ""name"": ""Select"", ""type"": ""Value"", ""expectedControlType"": ""Vector2"" }
            ]
        }
    ]
}");
        // Player
        m_Player = asset.FindActionMap("Player", throwIfNotFound: true);
        // Player is the only map with an Axis action (Run) and the only one with Movement. Each of
        // its nine lookups throws if the JSON name is absent, so a typo fails when the wrapper is
        // constructed rather than later, when the action is read.
        m_Player_Run = m_Player.FindAction("Run", throwIfNotFound: true);
        m_Player_Interact = m_Player.FindAction("Interact", throwIfNotFound: true);
        m_Player_Attack = m_Player.FindAction("Attack", throwIfNotFound: true);
        m_Player_Movement = m_Player.FindAction("Movement", throwIfNotFound: true);
        m_Player_Back = m_Player.FindAction("Back", throwIfNotFound: true);
        m_Player_Map = m_Player.FindAction("Map", throwIfNotFound: true);
        m_Player_Task = m_Player.FindAction("Task", throwIfNotFound: true);
        m_Player_ConsumePocketItem = m_Player.FindAction("ConsumePocketItem", throwIfNotFound: true);
        m_Player_Inventory = m_Player.FindAction("Inventory", throwIfNotFound: true);
        // Dialog
        m_Dialog = asset.FindActionMap("Dialog", throwIfNotFound: true);
        // Dialog's Interact and Back are separate InputAction objects from Player's actions of the
        // same names, because this FindAction searches only m_Dialog.
        m_Dialog_Interact = m_Dialog.FindAction("Interact", throwIfNotFound: true);
        m_Dialog_Back = m_Dialog.FindAction("Back", throwIfNotFound: true);
        // Crafting
        m_Crafting = asset.FindActionMap("Crafting", throwIfNotFound: true);
        // Crafting resolves four actions; Select is the Vector2 value action and the other three
        // are buttons.
        m_Crafting_Close = m_Crafting.FindAction("Close", throwIfNotFound: true);
        m_Crafting_AddToCraft = m_Crafting.FindAction("AddToCraft", throwIfNotFound: true);
        m_Crafting_Select = m_Crafting.FindAction("Select", throwIfNotFound: true);
        m_Crafting_Craft = m_Crafting.FindAction("Craft", throwIfNotFound: true);
        // BuySellTalkManager
        m_BuySellTalkManager = asset.FindActionMap("BuySellTalkManager", throwIfNotFound: true);
        // The Close, Interact and Select names recur in several later maps; each map gets its own
        // instances because each lookup is scoped to one map.
        m_BuySellTalkManager_Close = m_BuySellTalkManager.FindAction("Close", throwIfNotFound: true);
        m_BuySellTalkManager_Interact = m_BuySellTalkManager.FindAction("Interact", throwIfNotFound: true);
        m_BuySellTalkManager_Select = m_BuySellTalkManager.FindAction("Select", throwIfNotFound: true);
        // Exit
        m_Exit = asset.FindActionMap("Exit", throwIfNotFound: true);
        // A one-action map; like every lookup here, it throws on a missing name.
        m_Exit_Interact = m_Exit.FindAction("Interact", throwIfNotFound: true);
        // PauseManager
        m_PauseManager = asset.FindActionMap("PauseManager", throwIfNotFound: true);
        // PauseManager is the only map besides Player with a Task action. The two Task actions are
        // distinct objects, and each fires only while its own map is enabled.
        m_PauseManager_Interact = m_PauseManager.FindAction("Interact", throwIfNotFound: true);
        m_PauseManager_Select = m_PauseManager.FindAction("Select", throwIfNotFound: true);
        m_PauseManager_Switch = m_PauseManager.FindAction("Switch", throwIfNotFound: true);
        m_PauseManager_SwitchLeft = m_PauseManager.FindAction("SwitchLeft", throwIfNotFound: true);
        m_PauseManager_Task = m_PauseManager.FindAction("Task", throwIfNotFound: true);
        m_PauseManager_Close = m_PauseManager.FindAction("Close", throwIfNotFound: true);
        // SettingsScreen
        m_SettingsScreen = asset.FindActionMap("SettingsScreen", throwIfNotFound: true);
        // SettingsScreen declares the same actions as PauseManager except Task; lookups are by
        // name, so their order here does not change which action each field gets.
        m_SettingsScreen_Interact = m_SettingsScreen.FindAction("Interact", throwIfNotFound: true);
        m_SettingsScreen_Select = m_SettingsScreen.FindAction("Select", throwIfNotFound: true);
        m_SettingsScreen_Switch = m_SettingsScreen.FindAction("Switch", throwIfNotFound: true);
        m_SettingsScreen_SwitchLeft = m_SettingsScreen.FindAction("SwitchLeft", throwIfNotFound: true);
        m_SettingsScreen_Close = m_SettingsScreen.FindAction("Close", throwIfNotFound: true);
        // NPCListCanvas
        m_NPCListCanvas = asset.FindActionMap("NPCListCanvas", throwIfNotFound: true);
        // NPCListCanvas pairs Switch with SwitchLeft but has no Select, so it offers no Vector2
        // input.
        m_NPCListCanvas_Switch = m_NPCListCanvas.FindAction("Switch", throwIfNotFound: true);
        m_NPCListCanvas_Close = m_NPCListCanvas.FindAction("Close", throwIfNotFound: true);
        m_NPCListCanvas_SwitchLeft = m_NPCListCanvas.FindAction("SwitchLeft", throwIfNotFound: true);
        // Upgrade
        m_Upgrade = asset.FindActionMap("Upgrade", throwIfNotFound: true);
        // Upgrade's UpgradeItem is the only action with that name in the asset.
        m_Upgrade_UpgradeItem = m_Upgrade.FindAction("UpgradeItem", throwIfNotFound: true);
        m_Upgrade_Close = m_Upgrade.FindAction("Close", throwIfNotFound: true);
        // GameEndNotifier
        m_GameEndNotifier = asset.FindActionMap("GameEndNotifier", throwIfNotFound: true);
        // GameEndNotifier and the map after it each hold only a Close button.
        m_GameEndNotifier_Close = m_GameEndNotifier.FindAction("Close", throwIfNotFound: true);
        // TaskNotificationCanvasManager
        m_TaskNotificationCanvasManager = asset.FindActionMap("TaskNotificationCanvasManager", throwIfNotFound: true);
        // This Close is its own action object, unrelated to the many other Close actions found in
        // other maps.
        m_TaskNotificationCanvasManager_Close = m_TaskNotificationCanvasManager.FindAction("Close", throwIfNotFound: true);
        // Inventory
        m_Inventory = asset.FindActionMap("Inventory", throwIfNotFound: true);
        // Inventory is the largest of the UI maps, with seven actions. Its map name equals
        // Player's Inventory action name, but FindActionMap and m_Player.FindAction search
        // different scopes, so the two never clash.
        m_Inventory_Close = m_Inventory.FindAction("Close", throwIfNotFound: true);
        m_Inventory_Drop = m_Inventory.FindAction("Drop", throwIfNotFound: true);
        m_Inventory_Consume = m_Inventory.FindAction("Consume", throwIfNotFound: true);
        m_Inventory_MoveToPocket = m_Inventory.FindAction("MoveToPocket", throwIfNotFound: true);
        m_Inventory_Select = m_Inventory.FindAction("Select", throwIfNotFound: true);
        m_Inventory_Switch = m_Inventory.FindAction("Switch", throwIfNotFound: true);
        m_Inventory_SwitchLeft = m_Inventory.FindAction("SwitchLeft", throwIfNotFound: true);
        // BuyManager
        m_BuyManager = asset.FindActionMap("BuyManager", throwIfNotFound: true);
        // BuyManager and BusTicketManager declare the same Close, Buy and Select names; only the
        // map variable used for the lookup keeps them apart.
        m_BuyManager_Close = m_BuyManager.FindAction("Close", throwIfNotFound: true);
        m_BuyManager_Buy = m_BuyManager.FindAction("Buy", throwIfNotFound: true);
        m_BuyManager_Select = m_BuyManager.FindAction("Select", throwIfNotFound: true);
        // BusTicketManager
        m_BusTicketManager = asset.FindActionMap("BusTicketManager", throwIfNotFound: true);
        // Resolves the same three names as BuyManager, this time against m_BusTicketManager.
        m_BusTicketManager_Close = m_BusTicketManager.FindAction("Close", throwIfNotFound: true);
        m_BusTicketManager_Buy = m_BusTicketManager.FindAction("Buy", throwIfNotFound: true);
        m_BusTicketManager_Select = m_BusTicketManager.FindAction("Select", throwIfNotFound: true);
        // Customer
        m_Customer = asset.FindActionMap("Customer", throwIfNotFound: true);
        // Customer, ItemExtractor and several later maps each hold a single Interact button of
        // their own.
        m_Customer_Interact = m_Customer.FindAction("Interact", throwIfNotFound: true);
        // ItemExtractor
        m_ItemExtractor = asset.FindActionMap("ItemExtractor", throwIfNotFound: true);
        // Searched in m_ItemExtractor only, so it never returns Customer's Interact.
        m_ItemExtractor_Interact = m_ItemExtractor.FindAction("Interact", throwIfNotFound: true);
        // Marker
        m_Marker = asset.FindActionMap("Marker", throwIfNotFound: true);
        // Marker's three buttons reappear in MarkerManager below, which adds Close.
        m_Marker_Interact = m_Marker.FindAction("Interact", throwIfNotFound: true);
        m_Marker_Drop = m_Marker.FindAction("Drop", throwIfNotFound: true);
        m_Marker_SendToPocket = m_Marker.FindAction("SendToPocket", throwIfNotFound: true);
        // MarkerManager
        m_MarkerManager = asset.FindActionMap("MarkerManager", throwIfNotFound: true);
        // Resolves four actions; the first three share names with Marker's, but each map gets
        // separate objects.
        m_MarkerManager_Interact = m_MarkerManager.FindAction("Interact", throwIfNotFound: true);
        m_MarkerManager_Drop = m_MarkerManager.FindAction("Drop", throwIfNotFound: true);
        m_MarkerManager_SendToPocket = m_MarkerManager.FindAction("SendToPocket", throwIfNotFound: true);
        m_MarkerManager_Close = m_MarkerManager.FindAction("Close", throwIfNotFound: true);
        // CraftingItem
        m_CraftingItem = asset.FindActionMap("CraftingItem", throwIfNotFound: true);
        // Harvest exists only in CraftingItem.
        m_CraftingItem_Interact = m_CraftingItem.FindAction("Interact", throwIfNotFound: true);
        m_CraftingItem_Harvest = m_CraftingItem.FindAction("Harvest", throwIfNotFound: true);
        // CarryableItem
        m_CarryableItem = asset.FindActionMap("CarryableItem", throwIfNotFound: true);
        // Carry is the only action with that name in the asset.
        m_CarryableItem_Carry = m_CarryableItem.FindAction("Carry", throwIfNotFound: true);
        // WorkStarter
        m_WorkStarter = asset.FindActionMap("WorkStarter", throwIfNotFound: true);
        // Single Interact button for WorkStarter.
        m_WorkStarter_Interact = m_WorkStarter.FindAction("Interact", throwIfNotFound: true);
        // ChurchMiniGame
        m_ChurchMiniGame = asset.FindActionMap("ChurchMiniGame", throwIfNotFound: true);
        // Single Interact button for ChurchMiniGame.
        m_ChurchMiniGame_Interact = m_ChurchMiniGame.FindAction("Interact", throwIfNotFound: true);
        // Trunk
        m_Trunk = asset.FindActionMap("Trunk", throwIfNotFound: true);
        // Trunk has Switch but no SwitchLeft, unlike PauseManager and Inventory; TransferOne and
        // TransferAll are unique to this map.
        m_Trunk_Close = m_Trunk.FindAction("Close", throwIfNotFound: true);
        m_Trunk_TransferOne = m_Trunk.FindAction("TransferOne", throwIfNotFound: true);
        m_Trunk_TransferAll = m_Trunk.FindAction("TransferAll", throwIfNotFound: true);
        m_Trunk_Select = m_Trunk.FindAction("Select", throwIfNotFound: true);
        m_Trunk_Switch = m_Trunk.FindAction("Switch", throwIfNotFound: true);
        // WakeUp
        m_WakeUp = asset.FindActionMap("WakeUp", throwIfNotFound: true);
        // WakeUp's Cancel is the only action in the asset with that name.
        m_WakeUp_Cancel = m_WakeUp.FindAction("Cancel", throwIfNotFound: true);
        // PlacementTable
        m_PlacementTable = asset.FindActionMap("PlacementTable", throwIfNotFound: true);
        // PlacementTable has two Show buttons and a Vector2 Select alongside Close.
        m_PlacementTable_Close = m_PlacementTable.FindAction("Close", throwIfNotFound: true);
        m_PlacementTable_ShowPlacementTiles = m_PlacementTable.FindAction("ShowPlacementTiles", throwIfNotFound: true);
        m_PlacementTable_ShowDeleteTiles = m_PlacementTable.FindAction("ShowDeleteTiles", throwIfNotFound: true);
        m_PlacementTable_Select = m_PlacementTable.FindAction("Select", throwIfNotFound: true);
        // PlacementObject
        m_PlacementObject = asset.FindActionMap("PlacementObject", throwIfNotFound: true);
        // Select, Rotate, Place and Close for PlacementObject; Rotate and Place appear nowhere
        // else.
        m_PlacementObject_Select = m_PlacementObject.FindAction("Select", throwIfNotFound: true);
        m_PlacementObject_Rotate = m_PlacementObject.FindAction("Rotate", throwIfNotFound: true);
        m_PlacementObject_Place = m_PlacementObject.FindAction("Place", throwIfNotFound: true);
        m_PlacementObject_Close = m_PlacementObject.FindAction("Close", throwIfNotFound: true);
        // StudyTable
        m_StudyTable = asset.FindActionMap("StudyTable", throwIfNotFound: true);
        // StudyTable adds Research to the common Select, Interact and Close set.
        m_StudyTable_Select = m_StudyTable.FindAction("Select", throwIfNotFound: true);
        m_StudyTable_Research = m_StudyTable.FindAction("Research", throwIfNotFound: true);
        m_StudyTable_Interact = m_StudyTable.FindAction("Interact", throwIfNotFound: true);
        m_StudyTable_Close = m_StudyTable.FindAction("Close", throwIfNotFound: true);
        // UnlockItem
        m_UnlockItem = asset.FindActionMap("UnlockItem", throwIfNotFound: true);
        // UnlockItem, EntryScreenOptions, StoryRun and GiftTableManager all resolve the same
        // Select, Interact and Close trio, each in its own map.
        m_UnlockItem_Select = m_UnlockItem.FindAction("Select", throwIfNotFound: true);
        m_UnlockItem_Interact = m_UnlockItem.FindAction("Interact", throwIfNotFound: true);
        m_UnlockItem_Close = m_UnlockItem.FindAction("Close", throwIfNotFound: true);
        // PlacementObjectDelete
        m_PlacementObjectDelete = asset.FindActionMap("PlacementObjectDelete", throwIfNotFound: true);
        // Delete here is distinct from the ShowDeleteTiles button in PlacementTable.
        m_PlacementObjectDelete_Select = m_PlacementObjectDelete.FindAction("Select", throwIfNotFound: true);
        m_PlacementObjectDelete_Delete = m_PlacementObjectDelete.FindAction("Delete", throwIfNotFound: true);
        m_PlacementObjectDelete_Close = m_PlacementObjectDelete.FindAction("Close", throwIfNotFound: true);
        // EntryScreenOptions
        m_EntryScreenOptions = asset.FindActionMap("EntryScreenOptions", throwIfNotFound: true);
        // Same trio as UnlockItem, looked up in m_EntryScreenOptions.
        m_EntryScreenOptions_Select = m_EntryScreenOptions.FindAction("Select", throwIfNotFound: true);
        m_EntryScreenOptions_Interact = m_EntryScreenOptions.FindAction("Interact", throwIfNotFound: true);
        m_EntryScreenOptions_Close = m_EntryScreenOptions.FindAction("Close", throwIfNotFound: true);
        // StoryRun
        m_StoryRun = asset.FindActionMap("StoryRun", throwIfNotFound: true);
        // Same trio again, scoped to m_StoryRun.
        m_StoryRun_Select = m_StoryRun.FindAction("Select", throwIfNotFound: true);
        m_StoryRun_Interact = m_StoryRun.FindAction("Interact", throwIfNotFound: true);
        m_StoryRun_Close = m_StoryRun.FindAction("Close", throwIfNotFound: true);
        // GiftTableManager
        m_GiftTableManager = asset.FindActionMap("GiftTableManager", throwIfNotFound: true);
        // Same trio, scoped to m_GiftTableManager.
        m_GiftTableManager_Select = m_GiftTableManager.FindAction("Select", throwIfNotFound: true);
        m_GiftTableManager_Interact = m_GiftTableManager.FindAction("Interact", throwIfNotFound: true);
        m_GiftTableManager_Close = m_GiftTableManager.FindAction("Close", throwIfNotFound: true);
        // BookDeposit
        m_BookDeposit = asset.FindActionMap("BookDeposit", throwIfNotFound: true);
        // BookDeposit and StallDeposit each pair Interact with Close.
        m_BookDeposit_Interact = m_BookDeposit.FindAction("Interact", throwIfNotFound: true);
        m_BookDeposit_Close = m_BookDeposit.FindAction("Close", throwIfNotFound: true);
        // StallDeposit
        m_StallDeposit = asset.FindActionMap("StallDeposit", throwIfNotFound: true);
        // Resolved against m_StallDeposit, so it is independent of BookDeposit's actions.
        m_StallDeposit_Interact = m_StallDeposit.FindAction("Interact", throwIfNotFound: true);
        m_StallDeposit_Close = m_StallDeposit.FindAction("Close", throwIfNotFound: true);
        // AllCanvas
        m_AllCanvas = asset.FindActionMap("AllCanvas", throwIfNotFound: true);
        // ShiftLeft is named differently from the SwitchLeft actions in other maps, and the lookup
        // string must match it exactly.
        m_AllCanvas_Close = m_AllCanvas.FindAction("Close", throwIfNotFound: true);
        m_AllCanvas_ShiftLeft = m_AllCanvas.FindAction("ShiftLeft", throwIfNotFound: true);
        // BookPickupManager
        m_BookPickupManager = asset.FindActionMap("BookPickupManager", throwIfNotFound: true);
        // Single Interact button for BookPickupManager.
        m_BookPickupManager_Interact = m_BookPickupManager.FindAction("Interact", throwIfNotFound: true);
        // FishingMeterSlider
        m_FishingMeterSlider = asset.FindActionMap("FishingMeterSlider", throwIfNotFound: true);
        // Single Interact button for FishingMeterSlider.
        m_FishingMeterSlider_Interact = m_FishingMeterSlider.FindAction("Interact", throwIfNotFound: true);
        // NotificationManager
        m_NotificationManager = asset.FindActionMap("NotificationManager", throwIfNotFound: true);
        // Single Interact button for NotificationManager.
        m_NotificationManager_Interact = m_NotificationManager.FindAction("Interact", throwIfNotFound: true);
        // PlayerDeathManager
        m_PlayerDeathManager = asset.FindActionMap("PlayerDeathManager", throwIfNotFound: true);
        // Single Interact button for PlayerDeathManager.
        m_PlayerDeathManager_Interact = m_PlayerDeathManager.FindAction("Interact", throwIfNotFound: true);
        // SermonBeliever
        m_SermonBeliever = asset.FindActionMap("SermonBeliever", throwIfNotFound: true);
        // Single Interact button for SermonBeliever.
        m_SermonBeliever_Interact = m_SermonBeliever.FindAction("Interact", throwIfNotFound: true);
        // SermonStarter
        m_SermonStarter = asset.FindActionMap("SermonStarter", throwIfNotFound: true);
        // Single Interact button for SermonStarter.
        m_SermonStarter_Interact = m_SermonStarter.FindAction("Interact", throwIfNotFound: true);
        // MainScreenCanvasManager
        m_MainScreenCanvasManager = asset.FindActionMap("MainScreenCanvasManager", throwIfNotFound: true);
        // Single Interact button for MainScreenCanvasManager.
        m_MainScreenCanvasManager_Interact = m_MainScreenCanvasManager.FindAction("Interact", throwIfNotFound: true);
        // FishingStarter
        m_FishingStarter = asset.FindActionMap("FishingStarter", throwIfNotFound: true);
        // Single Interact button for FishingStarter.
        m_FishingStarter_Interact = m_FishingStarter.FindAction("Interact", throwIfNotFound: true);
        // Blueprint
        m_Blueprint = asset.FindActionMap("Blueprint", throwIfNotFound: true);
        // Blueprint pairs Interact with Close.
        m_Blueprint_Interact = m_Blueprint.FindAction("Interact", throwIfNotFound: true);
        m_Blueprint_Close = m_Blueprint.FindAction("Close", throwIfNotFound: true);
        // PlowedLand
        m_PlowedLand = asset.FindActionMap("PlowedLand", throwIfNotFound: true);
        // Single Interact button for PlowedLand.
        m_PlowedLand_Interact = m_PlowedLand.FindAction("Interact", throwIfNotFound: true);
        // Gardening
        m_Gardening = asset.FindActionMap("Gardening", throwIfNotFound: true);
        // Gardening resolves Interact, Close and a Vector2 Select, in that order.
        m_Gardening_Interact = m_Gardening.FindAction("Interact", throwIfNotFound: true);
        m_Gardening_Close = m_Gardening.FindAction("Close", throwIfNotFound: true);
        m_Gardening_Select = m_Gardening.FindAction("Select", throwIfNotFound: true);
        // Map
        m_Map = asset.FindActionMap("Map", throwIfNotFound: true);
        // Map's Close lives in the Map map, not in Player, whose own Map button was resolved at
        // the top.
        m_Map_Close = m_Map.FindAction("Close", throwIfNotFound: true);
        // WorkResultManager
        m_WorkResultManager = asset.FindActionMap("WorkResultManager", throwIfNotFound: true);
        // Single Close button for WorkResultManager.
        m_WorkResultManager_Close = m_WorkResultManager.FindAction("Close", throwIfNotFound: true);
        // SplashScreenManager
        m_SplashScreenManager = asset.FindActionMap("SplashScreenManager", throwIfNotFound: true);
        // The action is named in lowercase, any, and the field and struct property keep that
        // spelling.
        m_SplashScreenManager_any = m_SplashScreenManager.FindAction("any", throwIfNotFound: true);
        // DevModeListener
        m_DevModeListener = asset.FindActionMap("DevModeListener", throwIfNotFound: true);
        // DevModeListener reuses SendToPocket, Switch, SwitchLeft and Select names, but all four
        // are its own objects.
        m_DevModeListener_SendToPocket = m_DevModeListener.FindAction("SendToPocket", throwIfNotFound: true);
        m_DevModeListener_Switch = m_DevModeListener.FindAction("Switch", throwIfNotFound: true);
        m_DevModeListener_SwitchLeft = m_DevModeListener.FindAction("SwitchLeft", throwIfNotFound: true);
        m_DevModeListener_Select = m_DevModeListener.FindAction("Select", throwIfNotFound: true);
    }

    /// <summary>
    /// Destroys the asset built in the constructor. Every map and action field points into that
    /// asset, so neither the wrapper nor any accessor struct should be used afterward.
    /// </summary>
    public void Dispose()
    {
        UnityEngine.Object.Destroy(asset);
    }

    /// <summary>
    /// Forwards both get and set to the asset, so a device restriction set here applies to all 50
    /// maps at once.
    /// </summary>
    public ReadOnlyArray<InputDevice>? devices
    {
        get => asset.devices;
        set => asset.devices = value;
    }

    /// <summary>
    /// Reads the asset's control schemes; the JSON above declares none, so this reflects whatever
    /// the asset holds.
    /// </summary>
    public ReadOnlyArray<InputControlScheme> controlSchemes => asset.controlSchemes;

    /// <summary>
    /// Asks the asset, so it is true for an action from any of its maps, whichever wrapper member
    /// it was reached through.
    /// </summary>
    public bool Contains(InputAction action)
    {
        return asset.Contains(action);
    }

    /// <summary>
    /// Enumerates the actions of every map in the asset, so actions with the same name show up once
    /// per map that declares them.
    /// </summary>
    public IEnumerator<InputAction> GetEnumerator()
    {
        return asset.GetEnumerator();
    }

    /// <summary>
    /// The non-generic form just calls the generic one, so both yield the same sequence.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Enables all 50 maps together. The many Interact, Close and Select actions in different maps
    /// then all respond at once; the per-map Enable on each accessor struct is the narrower switch.
    /// </summary>
    public void Enable()
    {
        asset.Enable();
    }

    /// <summary>
    /// Disables every map in the asset, including maps that were enabled one at a time through
    /// their structs.
    /// </summary>
    public void Disable()
    {
        asset.Disable();
    }

    /// <summary>
    /// Searches the whole asset. A bare name such as Interact exists in many maps here, so the
    /// map/action form, for example Dialog/Interact, is what picks out one specific action. With
    /// throwIfNotFound false, a miss returns null instead of throwing.
    /// </summary>
    public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
    {
        return asset.FindAction(actionNameOrId, throwIfNotFound);
    }

    // Player
    public struct PlayerActions
    {
        /// <summary>
        /// Holds only the wrapper reference, so a PlayerActions value is cheap to copy and every
        /// copy reads the same InputAction fields. A default(PlayerActions) has a null wrapper, and
        /// using any of its members throws.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public PlayerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        /// <summary>
        /// Run was declared as a Value with an Axis control type, so it yields a single float when
        /// read, while Movement yields a Vector2.
        /// </summary>
        public InputAction @Run => m_Wrapper.m_Player_Run;
        public InputAction @Interact => m_Wrapper.m_Player_Interact;
        public InputAction @Attack => m_Wrapper.m_Player_Attack;
        public InputAction @Movement => m_Wrapper.m_Player_Movement;
        public InputAction @Back => m_Wrapper.m_Player_Back;
        /// <summary>
        /// This is the Player map's Map button, not the wrapper's Map property further down, which
        /// returns the separate Map action map.
        /// </summary>
        public InputAction @Map => m_Wrapper.m_Player_Map;
        public InputAction @Task => m_Wrapper.m_Player_Task;
        public InputAction @ConsumePocketItem => m_Wrapper.m_Player_ConsumePocketItem;
        /// <summary>
        /// Likewise, this is Player's Inventory button, not the Inventory map returned by the
        /// wrapper's Inventory property.
        /// </summary>
        public InputAction @Inventory => m_Wrapper.m_Player_Inventory;
        /// <summary>
        /// Get returns the map itself. Enable, Disable and enabled all route through it, so they
        /// switch just this map and leave the other 49 as they were.
        /// </summary>
        public InputActionMap Get() { return m_Wrapper.m_Player; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// The implicit conversion lets Player be passed wherever an InputActionMap is expected,
        /// without calling Get.
        /// </summary>
        public static implicit operator InputActionMap(PlayerActions set) { return set.Get(); }
    }
    public PlayerActions @Player => new PlayerActions(this);

    // Dialog
    public struct DialogActions
    {
        /// <summary>
        /// Like every accessor struct here, it wraps the instance that created it, so two Dialog
        /// values from the same wrapper enable and disable the same map.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public DialogActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_Dialog_Interact;
        public InputAction @Back => m_Wrapper.m_Dialog_Back;
        public InputActionMap Get() { return m_Wrapper.m_Dialog; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        /// <summary>
        /// Reads the map's own flag, so it is true after either Dialog.Enable or the wrapper-wide
        /// Enable.
        /// </summary>
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(DialogActions set) { return set.Get(); }
    }
    public DialogActions @Dialog => new DialogActions(this);

    // Crafting
    public struct CraftingActions
    {
        /// <summary>
        /// Wraps the instance so that its four properties return the actions resolved once in the
        /// constructor.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public CraftingActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Close => m_Wrapper.m_Crafting_Close;
        public InputAction @AddToCraft => m_Wrapper.m_Crafting_AddToCraft;
        /// <summary>
        /// Select is the Vector2 value action of this map, so it is read as a two-component value,
        /// not pressed like a button.
        /// </summary>
        public InputAction @Select => m_Wrapper.m_Crafting_Select;
        public InputAction @Craft => m_Wrapper.m_Crafting_Craft;
        public InputActionMap Get() { return m_Wrapper.m_Crafting; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(CraftingActions set) { return set.Get(); }
    }
    public CraftingActions @Crafting => new CraftingActions(this);

    // BuySellTalkManager
    public struct BuySellTalkManagerActions
    {
        /// <summary>
        /// Three properties over the BuySellTalkManager fields; copies of the struct share them.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public BuySellTalkManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Close => m_Wrapper.m_BuySellTalkManager_Close;
        public InputAction @Interact => m_Wrapper.m_BuySellTalkManager_Interact;
        public InputAction @Select => m_Wrapper.m_BuySellTalkManager_Select;
        public InputActionMap Get() { return m_Wrapper.m_BuySellTalkManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// Converting to InputActionMap returns m_BuySellTalkManager itself, so changes made
        /// through the map show up here too.
        /// </summary>
        public static implicit operator InputActionMap(BuySellTalkManagerActions set) { return set.Get(); }
    }
    public BuySellTalkManagerActions @BuySellTalkManager => new BuySellTalkManagerActions(this);

    // Exit
    public struct ExitActions
    {
        /// <summary>
        /// One-property struct for the Exit map.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public ExitActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_Exit_Interact;
        public InputActionMap Get() { return m_Wrapper.m_Exit; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(ExitActions set) { return set.Get(); }
    }
    /// <summary>
    /// This property shares only its name with the map; it has no tie to EnterOrExit.Exit.
    /// </summary>
    public ExitActions @Exit => new ExitActions(this);

    // PauseManager
    public struct PauseManagerActions
    {
        /// <summary>
        /// Six properties, the most of any UI map apart from Inventory's seven.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public PauseManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_PauseManager_Interact;
        public InputAction @Select => m_Wrapper.m_PauseManager_Select;
        public InputAction @Switch => m_Wrapper.m_PauseManager_Switch;
        public InputAction @SwitchLeft => m_Wrapper.m_PauseManager_SwitchLeft;
        /// <summary>
        /// Task here and Player's Task are different actions, so enabling only PauseManager leaves
        /// Player's Task silent.
        /// </summary>
        public InputAction @Task => m_Wrapper.m_PauseManager_Task;
        public InputAction @Close => m_Wrapper.m_PauseManager_Close;
        public InputActionMap Get() { return m_Wrapper.m_PauseManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(PauseManagerActions set) { return set.Get(); }
    }
    public PauseManagerActions @PauseManager => new PauseManagerActions(this);

    // SettingsScreen
    public struct SettingsScreenActions
    {
        /// <summary>
        /// Mirrors PauseManager's struct without Task.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public SettingsScreenActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_SettingsScreen_Interact;
        public InputAction @Select => m_Wrapper.m_SettingsScreen_Select;
        public InputAction @Switch => m_Wrapper.m_SettingsScreen_Switch;
        public InputAction @SwitchLeft => m_Wrapper.m_SettingsScreen_SwitchLeft;
        public InputAction @Close => m_Wrapper.m_SettingsScreen_Close;
        public InputActionMap Get() { return m_Wrapper.m_SettingsScreen; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        /// <summary>
        /// True only while the SettingsScreen map itself is enabled, whatever state the other maps
        /// are in.
        /// </summary>
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(SettingsScreenActions set) { return set.Get(); }
    }
    public SettingsScreenActions @SettingsScreen => new SettingsScreenActions(this);

    // NPCListCanvas
    public struct NPCListCanvasActions
    {
        /// <summary>
        /// Three properties over the NPCListCanvas fields.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public NPCListCanvasActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Switch => m_Wrapper.m_NPCListCanvas_Switch;
        public InputAction @Close => m_Wrapper.m_NPCListCanvas_Close;
        /// <summary>
        /// SwitchLeft is listed after Close here, which follows the JSON order; the order has no
        /// effect on behavior.
        /// </summary>
        public InputAction @SwitchLeft => m_Wrapper.m_NPCListCanvas_SwitchLeft;
        public InputActionMap Get() { return m_Wrapper.m_NPCListCanvas; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(NPCListCanvasActions set) { return set.Get(); }
    }
    public NPCListCanvasActions @NPCListCanvas => new NPCListCanvasActions(this);

    // Upgrade
    public struct UpgradeActions
    {
        /// <summary>
        /// Two properties, UpgradeItem and Close.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public UpgradeActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @UpgradeItem => m_Wrapper.m_Upgrade_UpgradeItem;
        public InputAction @Close => m_Wrapper.m_Upgrade_Close;
        /// <summary>
        /// Returns m_Upgrade as resolved in the constructor.
        /// </summary>
        public InputActionMap Get() { return m_Wrapper.m_Upgrade; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(UpgradeActions set) { return set.Get(); }
    }
    public UpgradeActions @Upgrade => new UpgradeActions(this);

    // GameEndNotifier
    public struct GameEndNotifierActions
    {
        /// <summary>
        /// Single Close property over the GameEndNotifier map.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public GameEndNotifierActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Close => m_Wrapper.m_GameEndNotifier_Close;
        public InputActionMap Get() { return m_Wrapper.m_GameEndNotifier; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        /// <summary>
        /// Reflects only this map, so the wrapper-wide Disable also makes it false.
        /// </summary>
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(GameEndNotifierActions set) { return set.Get(); }
    }
    public GameEndNotifierActions @GameEndNotifier => new GameEndNotifierActions(this);

    // TaskNotificationCanvasManager
    public struct TaskNotificationCanvasManagerActions
    {
        /// <summary>
        /// Single Close property; the map has the longest name in the asset, and the struct name
        /// follows it.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public TaskNotificationCanvasManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Close => m_Wrapper.m_TaskNotificationCanvasManager_Close;
        public InputActionMap Get() { return m_Wrapper.m_TaskNotificationCanvasManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(TaskNotificationCanvasManagerActions set) { return set.Get(); }
    }
    /// <summary>
    /// A new struct is built on every read, as with every other accessor property.
    /// </summary>
    public TaskNotificationCanvasManagerActions @TaskNotificationCanvasManager => new TaskNotificationCanvasManagerActions(this);

    // Inventory
    public struct InventoryActions
    {
        /// <summary>
        /// Seven properties, the most of any map apart from Player's nine.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public InventoryActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Close => m_Wrapper.m_Inventory_Close;
        public InputAction @Drop => m_Wrapper.m_Inventory_Drop;
        public InputAction @Consume => m_Wrapper.m_Inventory_Consume;
        public InputAction @MoveToPocket => m_Wrapper.m_Inventory_MoveToPocket;
        public InputAction @Select => m_Wrapper.m_Inventory_Select;
        public InputAction @Switch => m_Wrapper.m_Inventory_Switch;
        public InputAction @SwitchLeft => m_Wrapper.m_Inventory_SwitchLeft;
        /// <summary>
        /// Returns the Inventory map. Player's Inventory button and this map are linked only by
        /// name.
        /// </summary>
        public InputActionMap Get() { return m_Wrapper.m_Inventory; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(InventoryActions set) { return set.Get(); }
    }
    public InventoryActions @Inventory => new InventoryActions(this);

    // BuyManager
    public struct BuyManagerActions
    {
        /// <summary>
        /// Close, Buy and Select for BuyManager.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public BuyManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Close => m_Wrapper.m_BuyManager_Close;
        public InputAction @Buy => m_Wrapper.m_BuyManager_Buy;
        public InputAction @Select => m_Wrapper.m_BuyManager_Select;
        public InputActionMap Get() { return m_Wrapper.m_BuyManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// Lets BuyManager be handed to any API that takes an InputActionMap.
        /// </summary>
        public static implicit operator InputActionMap(BuyManagerActions set) { return set.Get(); }
    }
    public BuyManagerActions @BuyManager => new BuyManagerActions(this);

    // BusTicketManager
    public struct BusTicketManagerActions
    {
        /// <summary>
        /// Same property names as BuyManagerActions, but each one reads a BusTicketManager field.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public BusTicketManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Close => m_Wrapper.m_BusTicketManager_Close;
        public InputAction @Buy => m_Wrapper.m_BusTicketManager_Buy;
        public InputAction @Select => m_Wrapper.m_BusTicketManager_Select;
        public InputActionMap Get() { return m_Wrapper.m_BusTicketManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// Converts to m_BusTicketManager, not to BuyManager's map, even though the action names
        /// match.
        /// </summary>
        public static implicit operator InputActionMap(BusTicketManagerActions set) { return set.Get(); }
    }
    public BusTicketManagerActions @BusTicketManager => new BusTicketManagerActions(this);

    // Customer
    public struct CustomerActions
    {
        /// <summary>
        /// Single Interact property over the Customer map.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public CustomerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_Customer_Interact;
        public InputActionMap Get() { return m_Wrapper.m_Customer; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(CustomerActions set) { return set.Get(); }
    }
    /// <summary>
    /// Each read wraps this instance afresh.
    /// </summary>
    public CustomerActions @Customer => new CustomerActions(this);

    // ItemExtractor
    public struct ItemExtractorActions
    {
        /// <summary>
        /// Single Interact property for ItemExtractor.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public ItemExtractorActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_ItemExtractor_Interact;
        public InputActionMap Get() { return m_Wrapper.m_ItemExtractor; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(ItemExtractorActions set) { return set.Get(); }
    }
    /// <summary>
    /// Returns a new ItemExtractorActions on every read.
    /// </summary>
    public ItemExtractorActions @ItemExtractor => new ItemExtractorActions(this);

    // Marker
    public struct MarkerActions
    {
        /// <summary>
        /// Interact, Drop and SendToPocket for Marker; MarkerManager's struct adds Close.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public MarkerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_Marker_Interact;
        public InputAction @Drop => m_Wrapper.m_Marker_Drop;
        public InputAction @SendToPocket => m_Wrapper.m_Marker_SendToPocket;
        public InputActionMap Get() { return m_Wrapper.m_Marker; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// Converts to the Marker map itself.
        /// </summary>
        public static implicit operator InputActionMap(MarkerActions set) { return set.Get(); }
    }
    public MarkerActions @Marker => new MarkerActions(this);

    // MarkerManager
    public struct MarkerManagerActions
    {
        /// <summary>
        /// Four properties, three of them named like Marker's but reading MarkerManager fields.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public MarkerManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_MarkerManager_Interact;
        public InputAction @Drop => m_Wrapper.m_MarkerManager_Drop;
        public InputAction @SendToPocket => m_Wrapper.m_MarkerManager_SendToPocket;
        public InputAction @Close => m_Wrapper.m_MarkerManager_Close;
        public InputActionMap Get() { return m_Wrapper.m_MarkerManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        /// <summary>
        /// Tracks only MarkerManager's map, independently of Marker's.
        /// </summary>
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(MarkerManagerActions set) { return set.Get(); }
    }
    public MarkerManagerActions @MarkerManager => new MarkerManagerActions(this);

    // CraftingItem
    public struct CraftingItemActions
    {
        /// <summary>
        /// Interact and Harvest for CraftingItem.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public CraftingItemActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_CraftingItem_Interact;
        public InputAction @Harvest => m_Wrapper.m_CraftingItem_Harvest;
        public InputActionMap Get() { return m_Wrapper.m_CraftingItem; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// Returns m_CraftingItem through Get.
        /// </summary>
        public static implicit operator InputActionMap(CraftingItemActions set) { return set.Get(); }
    }
    public CraftingItemActions @CraftingItem => new CraftingItemActions(this);

    // CarryableItem
    public struct CarryableItemActions
    {
        /// <summary>
        /// Single Carry property.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public CarryableItemActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Carry => m_Wrapper.m_CarryableItem_Carry;
        public InputActionMap Get() { return m_Wrapper.m_CarryableItem; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(CarryableItemActions set) { return set.Get(); }
    }
    /// <summary>
    /// Built fresh on each read, like the rest.
    /// </summary>
    public CarryableItemActions @CarryableItem => new CarryableItemActions(this);

    // WorkStarter
    public struct WorkStarterActions
    {
        /// <summary>
        /// Single Interact property for WorkStarter.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public WorkStarterActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_WorkStarter_Interact;
        public InputActionMap Get() { return m_Wrapper.m_WorkStarter; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(WorkStarterActions set) { return set.Get(); }
    }
    public WorkStarterActions @WorkStarter => new WorkStarterActions(this);

    // ChurchMiniGame
    public struct ChurchMiniGameActions
    {
        /// <summary>
        /// Single Interact property for ChurchMiniGame.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public ChurchMiniGameActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_ChurchMiniGame_Interact;
        public InputActionMap Get() { return m_Wrapper.m_ChurchMiniGame; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(ChurchMiniGameActions set) { return set.Get(); }
    }
    /// <summary>
    /// Each read wraps this instance.
    /// </summary>
    public ChurchMiniGameActions @ChurchMiniGame => new ChurchMiniGameActions(this);

    // Trunk
    public struct TrunkActions
    {
        /// <summary>
        /// Five properties; Switch has no SwitchLeft partner in this map.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public TrunkActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Close => m_Wrapper.m_Trunk_Close;
        public InputAction @TransferOne => m_Wrapper.m_Trunk_TransferOne;
        public InputAction @TransferAll => m_Wrapper.m_Trunk_TransferAll;
        /// <summary>
        /// Select is the map's Vector2 value action.
        /// </summary>
        public InputAction @Select => m_Wrapper.m_Trunk_Select;
        public InputAction @Switch => m_Wrapper.m_Trunk_Switch;
        public InputActionMap Get() { return m_Wrapper.m_Trunk; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(TrunkActions set) { return set.Get(); }
    }
    public TrunkActions @Trunk => new TrunkActions(this);

    // WakeUp
    public struct WakeUpActions
    {
        /// <summary>
        /// Single Cancel property.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public WakeUpActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        /// <summary>
        /// The only Cancel action in the asset.
        /// </summary>
        public InputAction @Cancel => m_Wrapper.m_WakeUp_Cancel;
        public InputActionMap Get() { return m_Wrapper.m_WakeUp; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(WakeUpActions set) { return set.Get(); }
    }
    public WakeUpActions @WakeUp => new WakeUpActions(this);

    // PlacementTable
    public struct PlacementTableActions
    {
        /// <summary>
        /// Four properties, including the two Show buttons.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public PlacementTableActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Close => m_Wrapper.m_PlacementTable_Close;
        public InputAction @ShowPlacementTiles => m_Wrapper.m_PlacementTable_ShowPlacementTiles;
        public InputAction @ShowDeleteTiles => m_Wrapper.m_PlacementTable_ShowDeleteTiles;
        public InputAction @Select => m_Wrapper.m_PlacementTable_Select;
        public InputActionMap Get() { return m_Wrapper.m_PlacementTable; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        /// <summary>
        /// Reflects only the PlacementTable map.
        /// </summary>
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(PlacementTableActions set) { return set.Get(); }
    }
    public PlacementTableActions @PlacementTable => new PlacementTableActions(this);

    // PlacementObject
    public struct PlacementObjectActions
    {
        /// <summary>
        /// Select, Rotate, Place and Close for PlacementObject.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public PlacementObjectActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Select => m_Wrapper.m_PlacementObject_Select;
        public InputAction @Rotate => m_Wrapper.m_PlacementObject_Rotate;
        public InputAction @Place => m_Wrapper.m_PlacementObject_Place;
        public InputAction @Close => m_Wrapper.m_PlacementObject_Close;
        public InputActionMap Get() { return m_Wrapper.m_PlacementObject; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        /// <summary>
        /// Reflects only the PlacementObject map, separate from PlacementObjectDelete.
        /// </summary>
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(PlacementObjectActions set) { return set.Get(); }
    }
    public PlacementObjectActions @PlacementObject => new PlacementObjectActions(this);

    // StudyTable
    public struct StudyTableActions
    {
        /// <summary>
        /// Adds Research to the usual Select, Interact and Close.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public StudyTableActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Select => m_Wrapper.m_StudyTable_Select;
        public InputAction @Research => m_Wrapper.m_StudyTable_Research;
        public InputAction @Interact => m_Wrapper.m_StudyTable_Interact;
        public InputAction @Close => m_Wrapper.m_StudyTable_Close;
        public InputActionMap Get() { return m_Wrapper.m_StudyTable; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        /// <summary>
        /// True only while the StudyTable map is enabled.
        /// </summary>
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(StudyTableActions set) { return set.Get(); }
    }
    public StudyTableActions @StudyTable => new StudyTableActions(this);

    // UnlockItem
    public struct UnlockItemActions
    {
        /// <summary>
        /// Select, Interact and Close for UnlockItem.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public UnlockItemActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Select => m_Wrapper.m_UnlockItem_Select;
        public InputAction @Interact => m_Wrapper.m_UnlockItem_Interact;
        public InputAction @Close => m_Wrapper.m_UnlockItem_Close;
        public InputActionMap Get() { return m_Wrapper.m_UnlockItem; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// Converts to m_UnlockItem.
        /// </summary>
        public static implicit operator InputActionMap(UnlockItemActions set) { return set.Get(); }
    }
    public UnlockItemActions @UnlockItem => new UnlockItemActions(this);

    // PlacementObjectDelete
    public struct PlacementObjectDeleteActions
    {
        /// <summary>
        /// Select, Delete and Close for PlacementObjectDelete.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public PlacementObjectDeleteActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Select => m_Wrapper.m_PlacementObjectDelete_Select;
        public InputAction @Delete => m_Wrapper.m_PlacementObjectDelete_Delete;
        public InputAction @Close => m_Wrapper.m_PlacementObjectDelete_Close;
        public InputActionMap Get() { return m_Wrapper.m_PlacementObjectDelete; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// Converts to m_PlacementObjectDelete, not to PlacementObject's map.
        /// </summary>
        public static implicit operator InputActionMap(PlacementObjectDeleteActions set) { return set.Get(); }
    }
    public PlacementObjectDeleteActions @PlacementObjectDelete => new PlacementObjectDeleteActions(this);

    // EntryScreenOptions
    public struct EntryScreenOptionsActions
    {
        /// <summary>
        /// Select, Interact and Close for EntryScreenOptions.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public EntryScreenOptionsActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Select => m_Wrapper.m_EntryScreenOptions_Select;
        public InputAction @Interact => m_Wrapper.m_EntryScreenOptions_Interact;
        public InputAction @Close => m_Wrapper.m_EntryScreenOptions_Close;
        public InputActionMap Get() { return m_Wrapper.m_EntryScreenOptions; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// Converts to the EntryScreenOptions map.
        /// </summary>
        public static implicit operator InputActionMap(EntryScreenOptionsActions set) { return set.Get(); }
    }
    public EntryScreenOptionsActions @EntryScreenOptions => new EntryScreenOptionsActions(this);

    // StoryRun
    public struct StoryRunActions
    {
        /// <summary>
        /// Same three properties, reading StoryRun fields.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public StoryRunActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Select => m_Wrapper.m_StoryRun_Select;
        public InputAction @Interact => m_Wrapper.m_StoryRun_Interact;
        public InputAction @Close => m_Wrapper.m_StoryRun_Close;
        public InputActionMap Get() { return m_Wrapper.m_StoryRun; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// Converts to m_StoryRun.
        /// </summary>
        public static implicit operator InputActionMap(StoryRunActions set) { return set.Get(); }
    }
    public StoryRunActions @StoryRun => new StoryRunActions(this);

    // GiftTableManager
    public struct GiftTableManagerActions
    {
        /// <summary>
        /// Same three properties, reading GiftTableManager fields.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public GiftTableManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Select => m_Wrapper.m_GiftTableManager_Select;
        public InputAction @Interact => m_Wrapper.m_GiftTableManager_Interact;
        public InputAction @Close => m_Wrapper.m_GiftTableManager_Close;
        public InputActionMap Get() { return m_Wrapper.m_GiftTableManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// Converts to m_GiftTableManager.
        /// </summary>
        public static implicit operator InputActionMap(GiftTableManagerActions set) { return set.Get(); }
    }
    public GiftTableManagerActions @GiftTableManager => new GiftTableManagerActions(this);

    // BookDeposit
    public struct BookDepositActions
    {
        /// <summary>
        /// Interact and Close for BookDeposit.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public BookDepositActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_BookDeposit_Interact;
        public InputAction @Close => m_Wrapper.m_BookDeposit_Close;
        public InputActionMap Get() { return m_Wrapper.m_BookDeposit; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(BookDepositActions set) { return set.Get(); }
    }
    /// <summary>
    /// Each read wraps this instance.
    /// </summary>
    public BookDepositActions @BookDeposit => new BookDepositActions(this);

    // StallDeposit
    public struct StallDepositActions
    {
        /// <summary>
        /// Interact and Close for StallDeposit, separate from BookDeposit's.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public StallDepositActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_StallDeposit_Interact;
        public InputAction @Close => m_Wrapper.m_StallDeposit_Close;
        public InputActionMap Get() { return m_Wrapper.m_StallDeposit; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(StallDepositActions set) { return set.Get(); }
    }
    /// <summary>
    /// Each read wraps this instance.
    /// </summary>
    public StallDepositActions @StallDeposit => new StallDepositActions(this);

    // AllCanvas
    public struct AllCanvasActions
    {
        /// <summary>
        /// Close and ShiftLeft for AllCanvas.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public AllCanvasActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Close => m_Wrapper.m_AllCanvas_Close;
        /// <summary>
        /// The only ShiftLeft in the asset; the other maps use SwitchLeft.
        /// </summary>
        public InputAction @ShiftLeft => m_Wrapper.m_AllCanvas_ShiftLeft;
        public InputActionMap Get() { return m_Wrapper.m_AllCanvas; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(AllCanvasActions set) { return set.Get(); }
    }
    public AllCanvasActions @AllCanvas => new AllCanvasActions(this);

    // BookPickupManager
    public struct BookPickupManagerActions
    {
        /// <summary>
        /// Single Interact property for BookPickupManager.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public BookPickupManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_BookPickupManager_Interact;
        public InputActionMap Get() { return m_Wrapper.m_BookPickupManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(BookPickupManagerActions set) { return set.Get(); }
    }
    public BookPickupManagerActions @BookPickupManager => new BookPickupManagerActions(this);

    // FishingMeterSlider
    public struct FishingMeterSliderActions
    {
        /// <summary>
        /// Single Interact property for FishingMeterSlider.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public FishingMeterSliderActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_FishingMeterSlider_Interact;
        public InputActionMap Get() { return m_Wrapper.m_FishingMeterSlider; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(FishingMeterSliderActions set) { return set.Get(); }
    }
    /// <summary>
    /// Each read wraps this instance.
    /// </summary>
    public FishingMeterSliderActions @FishingMeterSlider => new FishingMeterSliderActions(this);

    // NotificationManager
    public struct NotificationManagerActions
    {
        /// <summary>
        /// Single Interact property for NotificationManager.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public NotificationManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_NotificationManager_Interact;
        public InputActionMap Get() { return m_Wrapper.m_NotificationManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(NotificationManagerActions set) { return set.Get(); }
    }
    public NotificationManagerActions @NotificationManager => new NotificationManagerActions(this);

    // PlayerDeathManager
    public struct PlayerDeathManagerActions
    {
        /// <summary>
        /// Single Interact property for PlayerDeathManager.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public PlayerDeathManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_PlayerDeathManager_Interact;
        public InputActionMap Get() { return m_Wrapper.m_PlayerDeathManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(PlayerDeathManagerActions set) { return set.Get(); }
    }
    public PlayerDeathManagerActions @PlayerDeathManager => new PlayerDeathManagerActions(this);

    // SermonBeliever
    public struct SermonBelieverActions
    {
        /// <summary>
        /// Single Interact property for SermonBeliever.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public SermonBelieverActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_SermonBeliever_Interact;
        public InputActionMap Get() { return m_Wrapper.m_SermonBeliever; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(SermonBelieverActions set) { return set.Get(); }
    }
    public SermonBelieverActions @SermonBeliever => new SermonBelieverActions(this);

    // SermonStarter
    public struct SermonStarterActions
    {
        /// <summary>
        /// Single Interact property for SermonStarter, separate from SermonBeliever's.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public SermonStarterActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_SermonStarter_Interact;
        public InputActionMap Get() { return m_Wrapper.m_SermonStarter; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(SermonStarterActions set) { return set.Get(); }
    }
    public SermonStarterActions @SermonStarter => new SermonStarterActions(this);

    // MainScreenCanvasManager
    public struct MainScreenCanvasManagerActions
    {
        /// <summary>
        /// Single Interact property for MainScreenCanvasManager.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public MainScreenCanvasManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_MainScreenCanvasManager_Interact;
        public InputActionMap Get() { return m_Wrapper.m_MainScreenCanvasManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(MainScreenCanvasManagerActions set) { return set.Get(); }
    }
    public MainScreenCanvasManagerActions @MainScreenCanvasManager => new MainScreenCanvasManagerActions(this);

    // FishingStarter
    public struct FishingStarterActions
    {
        /// <summary>
        /// Single Interact property for FishingStarter, separate from FishingMeterSlider's.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public FishingStarterActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_FishingStarter_Interact;
        public InputActionMap Get() { return m_Wrapper.m_FishingStarter; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(FishingStarterActions set) { return set.Get(); }
    }
    public FishingStarterActions @FishingStarter => new FishingStarterActions(this);

    // Blueprint
    public struct BlueprintActions
    {
        /// <summary>
        /// Interact and Close for Blueprint.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public BlueprintActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_Blueprint_Interact;
        public InputAction @Close => m_Wrapper.m_Blueprint_Close;
        public InputActionMap Get() { return m_Wrapper.m_Blueprint; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(BlueprintActions set) { return set.Get(); }
    }
    public BlueprintActions @Blueprint => new BlueprintActions(this);

    // PlowedLand
    public struct PlowedLandActions
    {
        /// <summary>
        /// Single Interact property for PlowedLand.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public PlowedLandActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_PlowedLand_Interact;
        public InputActionMap Get() { return m_Wrapper.m_PlowedLand; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(PlowedLandActions set) { return set.Get(); }
    }
    public PlowedLandActions @PlowedLand => new PlowedLandActions(this);

    // Gardening
    public struct GardeningActions
    {
        /// <summary>
        /// Interact, Close and a Vector2 Select for Gardening.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public GardeningActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Interact => m_Wrapper.m_Gardening_Interact;
        public InputAction @Close => m_Wrapper.m_Gardening_Close;
        public InputAction @Select => m_Wrapper.m_Gardening_Select;
        public InputActionMap Get() { return m_Wrapper.m_Gardening; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// Converts to m_Gardening.
        /// </summary>
        public static implicit operator InputActionMap(GardeningActions set) { return set.Get(); }
    }
    public GardeningActions @Gardening => new GardeningActions(this);

    // Map
    public struct MapActions
    {
        /// <summary>
        /// Single Close property for the Map map.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public MapActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Close => m_Wrapper.m_Map_Close;
        public InputActionMap Get() { return m_Wrapper.m_Map; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(MapActions set) { return set.Get(); }
    }
    /// <summary>
    /// Returns the Map action map; Player's Map property is a button inside the Player map instead.
    /// </summary>
    public MapActions @Map => new MapActions(this);

    // WorkResultManager
    public struct WorkResultManagerActions
    {
        /// <summary>
        /// Single Close property for WorkResultManager.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public WorkResultManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Close => m_Wrapper.m_WorkResultManager_Close;
        public InputActionMap Get() { return m_Wrapper.m_WorkResultManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(WorkResultManagerActions set) { return set.Get(); }
    }
    public WorkResultManagerActions @WorkResultManager => new WorkResultManagerActions(this);

    // SplashScreenManager
    public struct SplashScreenManagerActions
    {
        /// <summary>
        /// Single property over the SplashScreenManager map.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public SplashScreenManagerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        /// <summary>
        /// Keeps the lowercase name any from the JSON.
        /// </summary>
        public InputAction @any => m_Wrapper.m_SplashScreenManager_any;
        public InputActionMap Get() { return m_Wrapper.m_SplashScreenManager; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(SplashScreenManagerActions set) { return set.Get(); }
    }
    public SplashScreenManagerActions @SplashScreenManager => new SplashScreenManagerActions(this);

    // DevModeListener
    public struct DevModeListenerActions
    {
        /// <summary>
        /// Four properties for DevModeListener, each reading its own field.
        /// </summary>
        private @PlayerInputActions m_Wrapper;
        public DevModeListenerActions(@PlayerInputActions wrapper) { m_Wrapper = wrapper; }
        public InputAction @SendToPocket => m_Wrapper.m_DevModeListener_SendToPocket;
        public InputAction @Switch => m_Wrapper.m_DevModeListener_Switch;
        public InputAction @SwitchLeft => m_Wrapper.m_DevModeListener_SwitchLeft;
        public InputAction @Select => m_Wrapper.m_DevModeListener_Select;
        public InputActionMap Get() { return m_Wrapper.m_DevModeListener; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(DevModeListenerActions set) { return set.Get(); }
    }
    /// <summary>
    /// Last accessor property; like the others, it builds a new struct around this instance on each
    /// read.
    /// </summary>
    public DevModeListenerActions @DevModeListener => new DevModeListenerActions(this);
}
