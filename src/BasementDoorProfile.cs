/*
 * Serializable holder for one open flag, which is false on a new instance.
 */
using UnityEngine;
[System.Serializable]
public class BasementDoorProfile
{
    public bool isOpen;
}
