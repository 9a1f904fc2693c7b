using System.Collections.Generic;

/// <summary>
/// Which recipes of a placement table are visible, in the table's recipe order.
/// </summary>
[System.Serializable]
public class PlacementTableProfile
{
    public int id;
    public List<bool> isVisible;
}
