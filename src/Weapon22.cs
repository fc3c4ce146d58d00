/*
 * At battle start, it drains 30% of the enemy's battleDef, healing the bearer and hurting the
 * enemy.
 */
using DG.Tweening;
using UnityEngine;

public class Weapon22 : Weapon
{
    public override bool OnStartBattle(out int buffshow)
    {
        // With no enemy, nothing happens and no buff is shown.
        if (enemy == null)
        {
            buffshow = 0;
            return false;
        }
        // Truncated, so a battleDef of 25 moves 7 points.
        int num = (int)(enemy.battleDef * 0.3f);
        character.Heal(num);
        enemy.Hurt(num);
        buffshow = 5;
        return true;
    }
}
