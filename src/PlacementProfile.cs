using System.Collections.Generic;

/// <summary>
/// The objects built on one Placement, matched back by PlacementId.
/// </summary>
[System.Serializable]
public class PlacementProfile
{
    public int PlacementId;
    public List<BuiltGameObjectProfile> builtGameObjectProfile;
}
