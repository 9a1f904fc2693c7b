/*
 * Start and Update have empty bodies, so this component changes nothing.
 */
using UnityEngine;

public class ItemImageManager : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
