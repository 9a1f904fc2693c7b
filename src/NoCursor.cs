/*
 * Declares a component whose Start is empty, so it has no effect.
 */
using UnityEngine;

public class NoCursor : MonoBehaviour
{
    void Start()
    {

    }
}
