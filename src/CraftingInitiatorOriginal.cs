/*
 * Declares an empty MonoBehaviour with no fields or behavior of its own.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Localization;

public class CraftingInitiatorOriginal : MonoBehaviour
{
}
