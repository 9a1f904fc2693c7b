/// <summary>
/// Serializable pair: a display name and whether that item is unlocked.
/// </summary>
[System.Serializable]
public class UnlockItem
{
    public string NameToShow;
    public bool isUnlocked;
}
