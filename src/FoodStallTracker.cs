using UnityEngine;

/// <summary>
/// Always-active holder of the food stall: the stall deactivates itself when closed, so
/// FindObjectOfType cannot find it; save and load reach it through this reference.
/// </summary>
public class FoodStallTracker : MonoBehaviour
{
    public FoodStallManager foodStallManager;
}
