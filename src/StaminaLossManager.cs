using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating "-N" stamina label, removed by an animation event once its animation ends.
/// </summary>
public class StaminaLossManager : MonoBehaviour
{
    public int StaminaLost;
    public Text text;

    // Start is called before the first frame update
    void Start()
    {
        // The value is read in Start, so it has to be set right after Instantiate, before the
        // first frame.
        text.text = "-" + StaminaLost;
    }

    public void DoneWithAnimation()
    {
        Destroy(gameObject);
    }
}
