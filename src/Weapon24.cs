/*
 * After each attack, there is a coin-flip chance that the bearer gains a shield.
 */
using UnityEngine;

public class Weapon24 : Weapon
{
    public override bool OnAfterAttack(out int buffshow)
    {
        // Random.Range(0, 2) yields 0 or 1, so the chance is 50%.
        if (Random.Range(0, 2) == 0)
        {
            character.AddShield();
            buffshow = 1;
            return true;
        }
        buffshow = 0;
        return false;
    }

}
