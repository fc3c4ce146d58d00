/*
 * On a hit, 40% of the time (p of 60..99) heals a third of the maximum, for example 4 when the
 * maximum is 12.
 */
using UnityEngine;

using DG.Tweening;
using System;


[Serializable]
public class Weapon02 : Weapon
{
    public override bool OnHit(out int buffshow)
    {
        //40%机率攻击后恢复1/3气力上限的气力

        int p = UnityEngine.Random.Range(0, 100);

        if(p >= 60)
        {
            int num = character.battleDefMax / 3;
            character.Heal(num);
            buffshow = 1;
            return true;
        }
        buffshow = 0;
        return false;
    }
}
