/// <summary>
/// Two tree placement areas, declared as City and Ruins.
/// </summary>
public enum TreePlacement { City, Ruins }
