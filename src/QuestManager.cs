using UnityEngine;
using UnityEngine.UI;

public class QuestManager : MonoBehaviour
{
    private AudioSource audioSource;
    public Text text;
    public GameObject PanelObject;
    // Start is called before the first frame update
    void Start()
    {
        // Cached here, so UpdateQuest relies on Start having run.
        audioSource = GetComponent<AudioSource>(); 
        
        PanelObject.GetComponent<Animator>().SetTrigger("Shake");
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateQuest(string questText)
    {
        text.text = questText;
        // Every update shakes the panel and replays the source's assigned clip.
        PanelObject.GetComponent<Animator>().SetTrigger("Shake");
        audioSource.Play();
    }
}
