/// <summary>
/// Civil (文) or martial (武) general; weapons and clothing fit only their own kind.
/// </summary>
public enum CharacterType
{
    Wen,
    Wu
}
