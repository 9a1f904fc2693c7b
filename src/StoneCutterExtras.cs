using UnityEngine;

public class StoneCutterExtras : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

        // The scene must contain a StoneStockPileManager, or .gameObject throws.
        GameObject go = FindObjectOfType<StoneStockPileManager>().gameObject;
        GetComponent<CraftingInitiator>().AnotherObject = go;
    }

}
