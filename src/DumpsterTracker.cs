/// <summary>
/// Whether the dumpster with this id has been searched at least once.
/// </summary>
[System.Serializable]
public class DumpsterTracker
{
    public int DumpsterId;
    public bool hasExtractedOnce;
}
