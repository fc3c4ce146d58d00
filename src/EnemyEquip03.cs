/*
 * Before an attack, a 30% roll (values 0..29) raises every enemy's maximum and current defence by
 * 1 through AddDefMax and reports buff code 2. Otherwise nothing changes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
public class EnemyEquip03:EnemyEquip
{
    public override bool OnStartAttack(out int buffshow)
    {
        int lucky = UnityEngine.Random.Range(0, 100);
        if (lucky < 30)
        {
            List<Enemy> enemys = GameManager.instance.model.enemyList;
            for (int i = 0; i < enemys.Count; i++)
            {
                enemys[i].AddDefMax(1);
                
            }
            buffshow = 2;
            return true;
        }
        buffshow = 0;
        return false;
    }
}
