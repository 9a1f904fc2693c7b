/*
 * Destroys its own game object whenever something calls HandleDestroy.
 */
using UnityEngine;

public class MoneyConsumedTextManager : MonoBehaviour
{
    public void HandleDestroy()
    {
        Destroy(gameObject);
    }
}
