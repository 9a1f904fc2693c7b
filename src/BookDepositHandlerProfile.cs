/*
 * Serializable pair of an int selection and a bool flag.
 */
using UnityEngine;
[System.Serializable]
public class BookDepositHandlerProfile
{
    public int selected;
    public bool hasItemsToSubmit;
}
