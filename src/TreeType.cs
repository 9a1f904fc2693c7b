/// <summary>
/// Three tree colours, declared as Green, Red and Blue.
/// </summary>
public enum TreeType { Green, Red, Blue }
