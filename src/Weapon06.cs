/*
 * On a hit, a 40% roll (values 0..39) raises every player's attack by 1, capped at 30 by AddAtk,
 * and reports buff code 2. Otherwise nothing changes.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using System;

[Serializable]
public class Weapon06 : Weapon
{
    public override bool OnHit(out int buffshow)
    {
        //攻击时有40%机率使全体玩家武勇+1
        int p = UnityEngine.Random.Range(0, 100);
        if (p < 40)
        {
            List<Player> players = GameManager.instance.model.playerList;
            for (int i = 0; i < players.Count; i++)
            {
                players[i].AddAtk(1);
            }
            buffshow = 2;
            return true ;
        }
        buffshow = 0;
        return false;
    }
}
