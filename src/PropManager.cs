/*
 * Manages a prop whose child object can be destroyed and later respawned, and whose state can be
 * saved and loaded. Because of ExecuteInEditMode, Start runs in the editor too, and it subscribes
 * to the two load events. The profile whose id matches SaveId restores the state and unsubscribes
 * from both. PropDied either destroys a dynamic prop or starts a respawn countdown. The getters
 * supply the values a save needs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PropManager : MonoBehaviour
{
    public int SaveId;
    public GameObject child;
    public float respawnTime;
    public bool ShouldGenerateSaveId;
    public bool isDynamicPropManager;

    private float RespawnTimeRemaining;
    private bool isRespawning;

    private void Start()
    {
        LoadGame.onPropLoadNotify += LoadGame_onPropLoadNotify;
        GameLoaderForTrees.onPropLoadNotify += LoadGame_onPropLoadNotify;
    }

    private void LoadGame_onPropLoadNotify(PropManagerProfile propManagerProfile)
    {
        if(propManagerProfile.id==SaveId)
        {
             LoadFromSave(propManagerProfile.isRespawning, propManagerProfile.RespawnTimeRemaining, propManagerProfile.ChildHealth);
             // Unsubscribing after the first match means later load events for this id are
             // ignored.
             LoadGame.onPropLoadNotify -= LoadGame_onPropLoadNotify;
             GameLoaderForTrees.onPropLoadNotify -= LoadGame_onPropLoadNotify;
        }
    }

    /// <summary>
    /// Checks the countdown every 2 seconds. With respawnTime 5, the remaining time goes 5, 3, 1,
    /// -1, so the child comes back after 6 seconds.
    /// </summary>
    IEnumerator ReSpawnProp()
    {
        yield return new WaitForSeconds(2);
        RespawnTimeRemaining -= 2;
        if(RespawnTimeRemaining<=0)
        {
            isRespawning = false;
            child.SetActive(true);
        }
        else
        {
            StartCoroutine(ReSpawnProp());
        }
    }

    public void PropDied(CraftingItem craftingItem)
    {
        if(isDynamicPropManager)
        {
            Destroy(gameObject);
        }
        else
        {
            RespawnTimeRemaining = respawnTime;
            isRespawning = true;
            StartCoroutine(ReSpawnProp());
            // The child's CraftingItem is asked to prepare its own respawn while the countdown
            // runs.
            craftingItem.ReSpawnItem();
        }
    }

    public void LoadFromSave(bool _isRespawning, float _RespawnTimeRemaining, int Health)
    {
        isRespawning = _isRespawning;
        RespawnTimeRemaining = _RespawnTimeRemaining;
        // A save taken mid-respawn hides the child and resumes the countdown from the saved time.
        // Otherwise the child's health is restored, if it has a CraftingItem.
        if(_isRespawning)
        {
            child.SetActive(false);
            StartCoroutine(ReSpawnProp());
        }
        else
        {
            CraftingItem craftingItem = child.GetComponent<CraftingItem>();
            if(craftingItem)
            {
                craftingItem.ReSpawnFromLoad(Health);
            }
        }
    }
    public float GetRespawnTimeRemaining()
    {
        return RespawnTimeRemaining;
    }
    public bool GetIsRespawning()
    {
        return isRespawning;
    }
    public int GetChildHealth()
    {
        return child.GetComponent<CraftingItem>().GetCurrentHealth();
    }
}
