using System;

/// <summary>
/// One row of a stage table: Num enemies (1..5), taken in order from the character IDs one..five.
/// </summary>
[Serializable]
public class weiDefine
{
    public int Num;
    public int one;
    public int two;
    public int three;
    public int four;
    public int five;
}
