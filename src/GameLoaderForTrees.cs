using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Replays saved prop states once per scene start to whatever has subscribed.
/// </summary>
public class GameLoaderForTrees : MonoBehaviour
{

    public delegate void OnPropLoadNotify(PropManagerProfile propManagerProfile);
    /// <summary>
    /// Static, so subscribers outlive scenes and must unsubscribe when destroyed.
    /// </summary>
    public static event OnPropLoadNotify onPropLoadNotify;
    // Start is called before the first frame update
    void Start()
    {
        // A save without prop profiles has a null list; skipping keeps a fresh game from throwing.
        if (SaveData.current.propManagerProfiles != null)
        {
            foreach(PropManagerProfile profile in SaveData.current.propManagerProfiles){
                // The event is null with no subscribers; listeners that subscribe after this Start
                // miss the replay.
                if (onPropLoadNotify != null){
                    onPropLoadNotify(profile);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
