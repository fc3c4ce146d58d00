/// <summary>
/// Two sexes as an enum: Man has value 0 and Woman has value 1.
/// </summary>
public enum Sex
{
    Man,
    Woman
}
