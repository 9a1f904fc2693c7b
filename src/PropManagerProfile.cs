/// <summary>
/// The state of one prop (tree, rock…), matched back by its SaveId.
/// </summary>
[System.Serializable]
public class PropManagerProfile
{
    public int id;
    public bool isRespawning;
    public float RespawnTimeRemaining;
    public int ChildHealth;
}
