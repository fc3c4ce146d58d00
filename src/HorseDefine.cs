using System;

/// <summary>
/// One row of the horse table plus the effect object of the copy a hero rides.
/// </summary>
[Serializable]
public class HorseDefine
{
    public int ID;
    public string Name;
    public int Dodge;
    public string ShowWord;
    public Horse horse;
}
