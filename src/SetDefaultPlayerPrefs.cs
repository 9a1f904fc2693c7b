using UnityEngine;


/// <summary>
/// Start is empty, so this component only carries the isForXBox flag.
/// </summary>
public class SetDefaultPlayerPrefs : MonoBehaviour
{
    public bool isForXBox;
    // Start is called before the first frame update
    void Start()
    {
    }
}
