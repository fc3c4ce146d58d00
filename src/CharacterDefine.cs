using System;

/// <summary>
/// One row of the character table; ID is the row index.
/// </summary>
[Serializable]
public class CharacterDefine
{
    public int ID;
    public string Name;
    public int Atk;
    public int Def;
    public CharacterType Type;
    public Sex CharacterSex;
}
