/// <summary>
/// Whether one quest object, marker or arrow is on; kept in the QuestTracker's list order.
/// </summary>
[System.Serializable]
public class ActiveObjects
{
    public bool isActive;
}
