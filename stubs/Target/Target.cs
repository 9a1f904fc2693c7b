// Stand-in for the off-screen indicator asset's Target component (the quest arrow; asset not available here). Only `enabled` is used.
using UnityEngine;

public class Target : MonoBehaviour { }
