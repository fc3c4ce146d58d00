using System;

/// <summary>
/// One row of the weapon table plus the effect object of the copy a hero holds.
/// </summary>
[Serializable]
public class WeaponDefine
{
    public int ID;
    public string Name;
    public CharacterType Type;
    public int Atk;
    public AttackType AttackType;
    public string ShowWord;
    public Weapon weapon;
}
