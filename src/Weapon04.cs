/*
 * At battle start, raises every player's maximum and current defence by 1 through AddDefMax and
 * reports buff code 2.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using System;
[Serializable]
public class Weapon04 : Weapon
{
    public override bool OnStartBattle(out int buffshow)
    {
        //战斗开始时 全体玩家+1气力上限
        List<Player> players = GameManager.instance.model.playerList;
        for (int i = 0; i < players.Count; i++)
        {
            players[i].AddDefMax(1);
        }
        buffshow = 2;
        return true;
    }
}
