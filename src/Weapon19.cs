/// <summary>
/// After each of its attacks, the bearer gains 1 attack and 1 max defence.
/// </summary>
public class Weapon19 : Weapon
{
    public override bool OnAfterAttack(out int buffshow)
    {
        character.AddAtk(1);
        character.AddDefMax(1);
        buffshow = 1;
        return true;
    }
}
