/// <summary>
/// An item lying in the world: its position and the item name.
/// </summary>
[System.Serializable]
public class PickableItemProfile
{
    public float x;
    public float y;
    public float z;
    public string ItemName;
}
