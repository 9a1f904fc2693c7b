/*
 * Holds a data-manager reference and the isHidden flag set when the character is hidden.
 */
using UnityEngine;

public class CharacterDestinationAnimator : MonoBehaviour
{
    public CharacterDataManager characterDataManager;


    public bool isHidden;
}
