/// <summary>
/// The state of one NPC arrival picture (NPCPic), matched back by saveId.
/// </summary>
[System.Serializable]
public class NPCNotifierProfile
{
    public int saveId;
    public bool hasShownToday;
    public bool isVisible;
}
