/// <summary>
/// Three skill point colours, declared as Blue, Red and Green.
/// </summary>
public enum SkillPointType { Blue, Red, Green }
