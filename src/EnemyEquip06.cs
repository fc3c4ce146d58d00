/*
 * After an attack, shields one random enemy other than the owner that lacks a shield, and reports
 * buff 1. If no such enemy exists, it returns false.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyEquip06:EnemyEquip
{
    public override bool OnAfterAttack(out int buffshow)
    {
        //战斗结束后，给除了自己外的随机武将加盾
        List<Enemy> enemys = GameManager.instance.model.enemyList;
        List<Enemy> enemysWithoutself = new List<Enemy>();
        for (int i = 0; i < enemys.Count; i++)
        {
            // Shielded enemies are skipped because AddShield ignores them, so the random pick
            // always adds a new shield.
            if (!enemys[i].isShield && enemys[i]!= character)
            {
                enemysWithoutself.Add(enemys[i]);
            }
        }
        if (enemysWithoutself.Count > 0)
        {
            enemysWithoutself[UnityEngine.Random.Range(0, enemysWithoutself.Count)].AddShield();
            buffshow = 1;
            return true;
        }
        buffshow = 0;
        return false;
    }
}
