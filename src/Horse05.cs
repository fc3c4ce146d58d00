/*
 * When hit with defence below 20% of its maximum, heals a third of the maximum, clamped to 3..10.
 * Example: 2/12 is 17%, so it heals 4 and ends at 6.
 */
using UnityEngine;
using DG.Tweening;



public class Horse05 : Horse
{
    public override bool OnBeHit(Character enemy, out int buffshow)
    {
        //气力低于20%时，恢复气力上限的33%（3~10）
        if ((float)character.battleDef / (float)character.battleDefMax < 0.2f)
        {
            int num = character.battleDefMax/3;
            if (num < 3) num = 3;
            else if (num > 10) num = 10;

            character.Heal(num);
            buffshow = 1;
            return true;
        }
        buffshow = 0;
        return false;
    }

}
