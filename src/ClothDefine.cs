using System;

/// <summary>
/// One row of the clothing table plus the effect object of the copy a hero wears.
/// </summary>
[Serializable]
public class ClothDefine
{
    public int ID;
    public string Name;
    public CharacterType Type;
    public int Def;
    public string ShowWord;
    public ClothItem cloth;
}
