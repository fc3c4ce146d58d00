/// <summary>
/// At battle start the bearer gains 50 crit, and the buff is reported with buffshow 1.
/// </summary>
public class Weapon08 : Weapon
{
    public override bool OnStartBattle(out int buffshow)
    {
        character.crit += 50;
        buffshow = 1;
        return true;
    }
}
