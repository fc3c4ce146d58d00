/*
 * Before an attack, a 30% roll raises every enemy's attack by 1, each capped at 30 by AddAtk, and
 * reports buff code 2. On the other 70% it reports nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
[Serializable]
public class EnemyEquip04:EnemyEquip
{
    public override bool OnStartAttack(out int buffshow)
    {
        int lucky = UnityEngine.Random.Range(0, 100);
        if (lucky < 30)
        {
            List<Enemy> enemys = GameManager.instance.model.enemyList;
            for (int i = 0; i < enemys.Count; i++)
            {
                enemys[i].AddAtk(1);
                
            }
            buffshow = 2;
            return true;
        }
        buffshow = 0;
        return false;
    }


}
