/*
 * Trades crit for steady damage. The bearer loses 100 crit per battle, and each attack gains 3
 * bAtk.
 */
using UnityEngine;

public class Weapon20 : Weapon
{
    public override bool OnStartBattle(out int buffshow)
    {
        character.crit -= 100;
        buffshow = 0;
        return false;
    }

    public override bool OnStartAttack(out int buffshow)
    {
        // Added after other weapons may have changed bAtk, so the order of hooks affects the
        // result.
        GameManager.instance.model.bAtk += 3;
        buffshow = 0;
        return false;
    }

}
