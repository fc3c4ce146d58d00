/// <summary>
/// After every kill the bearer gains 2 attack and 2 max defence.
/// </summary>
public class Weapon15 : Weapon
{
    public override bool OnKill(out int buffshow)
    {
        character.AddAtk(2);
        character.AddDefMax(2);
        buffshow = 1;
        return true;
    }
}
