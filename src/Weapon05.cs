/*
 * On a hit, a 30% roll (values 0..29) lowers every enemy's attack by 1, floored at 0 by AddAtk,
 * and reports buff code 4. Otherwise nothing changes.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using System;
[Serializable]
public class Weapon05 : Weapon
{
    public override bool OnHit(out int buffshow)
    {
        //攻击时有30%机率使全体敌人武勇-1
        int p = UnityEngine.Random.Range(0, 100);

        if (p < 30)
        {
            List<Enemy> enemys = GameManager.instance.model.enemyList;
            for (int i = 0; i < enemys.Count; i++)
            {
                enemys[i].AddAtk(-1);
            }
            buffshow = 4;
            return true ;
        }
        buffshow = 0;
        return false;

    }
}
