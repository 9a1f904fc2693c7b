/*
 * Start, Update and HandleClick all have empty bodies, so this component changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemButtonManager : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void HandleClick()
    {
    }
}
