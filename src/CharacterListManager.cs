/*
 * Holds an inspector-assigned list of character controllers, with no behaviour.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class CharacterListManager : MonoBehaviour
{
    public List<CharacterController> characterControllers;
}
