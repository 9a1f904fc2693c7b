/*
 * When the player enters this trigger, every location marker listed in the parent MapHelperManager
 * is hidden and only this one is shown.
 */
using UnityEngine;

public class MapHelper : MonoBehaviour
{
    public GameObject PlayerLocationOnMap;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            this.gameObject.GetComponentInParent<MapHelperManager>().DisableOtherLocationsOnMap();
            PlayerLocationOnMap.SetActive(true);
        }
    }

}
