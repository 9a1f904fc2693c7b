/*
 * Serializable record of whether the secret glass case holds its book.
 */
using UnityEngine;
[System.Serializable]
public class SecretGlassCaseProfile
{
    public bool hasBook;
}
