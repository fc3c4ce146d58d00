/// <summary>
/// At the end of each battle the bearer heals 100, reported with buffshow 1.
/// </summary>
public class Weapon23 : Weapon
{
    public override bool OnEndBattle(out int buffshow)
    {
        character.Heal(100);
        buffshow = 1;
        return true;
    }
}
