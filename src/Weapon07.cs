/*
 * At battle start, raises every player's attack by 1, each capped at 30 by AddAtk, and reports
 * buff code 2.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using System;

[Serializable]
public class Weapon07 : Weapon
{
    public override bool OnStartBattle(out int buffshow)
    {
        //战斗开始时，全体武将 +1武勇
        List<Player> players = GameManager.instance.model.playerList;
        for (int i = 0; i < players.Count; i++)
        {
            players[i].AddAtk(1);
        }
        buffshow = 2;
        return true;
    }
}
