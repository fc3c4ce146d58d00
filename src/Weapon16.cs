/*
 * When an attack starts, there is a 15% chance that the attack value is overwritten with 999.
 */
using UnityEngine;

public class Weapon16 : Weapon
{
    public override bool OnStartAttack(out int buffshow)
    {
        if (Random.Range(0, 100) < 15)
        {
            // The value is set, not added, so any earlier bAtk is replaced.
            GameManager.instance.model.bAtk = 999;
            buffshow = 1;
            return true;
        }
        buffshow = 0;
        return false;
    }
}
