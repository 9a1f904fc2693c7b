using UnityEngine;

public class SawHorseExtras : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
        // The scene must contain a TimberStockPileManager, or .gameObject throws.
        GameObject go = FindObjectOfType<TimberStockPileManager>().gameObject;
        GetComponent<CraftingInitiator>().AnotherObject = go;
    }

}
