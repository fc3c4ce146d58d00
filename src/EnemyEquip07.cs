using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
public class EnemyEquip07:EnemyEquip
{
    /// <summary>
    /// 30% chance to lower every hero's attack by 1, no lower than 0.
    /// </summary>
    public override bool OnHit(out int buffshow)
    {
        //攻击时有30%机率使全体玩家武勇-1
        int lucky = UnityEngine.Random.Range(0, 100);
        if (lucky < 30)
        {
            List<Player> players = GameManager.instance.model.playerList;
            for (int i = 0; i < players.Count; i++)
            {
                players[i].AddAtk(-1);
            }
            buffshow = 4;
            return true;
        }
        buffshow = 0;
        return false;
    }
}
