using UnityEngine;

public class UpdateTutorialOnDestroy : MonoBehaviour
{
    public string destroyMessage;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Sends destroyMessage to the scene's QuestManager whenever this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        FindObjectOfType<QuestManager>().UpdateQuest(destroyMessage);
    }
}
