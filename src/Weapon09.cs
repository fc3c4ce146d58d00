/// <summary>
/// At battle start the bearer's critadd rises by 0.5, and the buff is reported with buffshow 1.
/// </summary>
public class Weapon09 : Weapon
{
    public override bool OnStartBattle(out int buffshow)
    {
        character.critadd += 0.5f;
        buffshow = 1;
        return true;
    }
}
