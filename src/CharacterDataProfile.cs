/*
 * Serializable wrapper that pairs an int save id with one CharacterData object.
 */
using UnityEngine;
[System.Serializable]
public class CharacterDataProfile
{
    public int SaveID;
    public CharacterData characterData;
}
