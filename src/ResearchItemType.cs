/// <summary>
/// Three research item kinds, declared as Buy, Recepie and Both.
/// </summary>
public enum ResearchItemType { Buy, Recepie, Both }
