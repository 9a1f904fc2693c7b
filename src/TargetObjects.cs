/// <summary>
/// A quest arrow and whether it should show; ExitAndEnterManager stores the arrow state here while
/// the player is inside a building and restores it on leaving.
/// </summary>
[System.Serializable]
public class TargetObjects
{
    public Target target;
    public bool isEnabled;
}
