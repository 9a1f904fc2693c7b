/*
 * Empty component with no fields or behaviour; its presence marks the object it sits on.
 */
using UnityEngine;

public class TrunkOriginalMarker : MonoBehaviour
{
}
