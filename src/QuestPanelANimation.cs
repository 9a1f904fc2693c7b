using UnityEngine;
using UnityEngine.UI;

public class QuestPanelANimation : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Sets the Normal trigger on this object's own Animator.
    /// </summary>
    public void GoBackToNormal()
    {
        GetComponent<Animator>().SetTrigger("Normal");
    }
}
