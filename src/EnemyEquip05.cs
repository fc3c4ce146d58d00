/*
 * Before an attack, an 80% roll heals every enemy by 1 and reports buff code 2. Heal caps at each
 * maximum, so enemies already at full defence are unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
public class EnemyEquip05:EnemyEquip
{
    public override bool OnStartAttack(out int buffshow)
    {
        //此武器有80%概率生效；
        //战斗开始时，所有武将恢复1气力
        if (UnityEngine.Random.Range(0, 100) < 80)
        {
            List<Enemy> enemys = GameManager.instance.model.enemyList;
            for (int i = 0; i < enemys.Count; i++)
            {
                enemys[i].Heal(1);
            }
            buffshow = 2;
            return true;
        }
        buffshow = 0;
        return false;
    }
}
