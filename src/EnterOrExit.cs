/// <summary>
/// Two-valued flag that tells an enter case apart from an exit case.
/// </summary>
public enum EnterOrExit { Enter, Exit }
