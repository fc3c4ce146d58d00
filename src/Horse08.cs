/*
 * At battle start, moves a shield: a random shielded enemy loses its shield and the owner gains
 * one. An owner that is already shielded gains nothing, but the enemy still loses its shield. With
 * no shielded enemy it returns false.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class Horse08 : Horse
{
    public override bool OnStartBattle(out int buffshow)
    {
        //随机取一个敌将的盾，为自己加盾
        List<Enemy> enemys = GameManager.instance.model.enemyList;
        List<Enemy> f = new List<Enemy>();
        for (int i = 0; i < enemys.Count; i++)
        {
            if (enemys[i].isShield) f.Add(enemys[i]);
        }
        if(f.Count != 0)
        {
            int r = UnityEngine.Random.Range(0, f.Count);
            f[r].RemoveShield();
            character.AddShield();
            buffshow = 1;
            return true;
        }
        buffshow = 0;
        return false;
    }
}
