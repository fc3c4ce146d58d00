/// <summary>
/// How a weapon strikes: a melee dash, a projectile or a spell on the target.
/// </summary>
public enum AttackType
{
    Melee,
    Range,
    Magic
}
