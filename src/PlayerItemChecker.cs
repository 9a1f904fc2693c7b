/*
 * Enables a configured object once the player reports holding enough of a named item, then clears
 * its settings and disables itself.
 */
using UnityEngine;

public class PlayerItemChecker : MonoBehaviour
{
    public string ItemName;
    public int Quantity;
    public GameObject ObjectToEnable;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void HandleItem(string _itemName,int _quantity)
    {
        Debug.Log("_itemName == ItemName :" + _itemName + "|" + ItemName);
        Debug.Log("_quantity >= Quantity : " + _quantity + "|" + Quantity);
        // Quantity is a minimum: with Quantity 3, reporting 5 matches and reporting 2 does not.
        if (_itemName == ItemName && _quantity >= Quantity)
        {
            ObjectToEnable.SetActive(true);
            ItemName = "";
            Quantity = 0;
            ObjectToEnable = null;
            enabled = false;
        }
       
    }
}
