/*
 * At battle start, raises every player's dodge by 5, capped at 75, and reports buff code 2.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Horse09 : Horse
{
    public override bool OnStartBattle(out int buffshow)
    {
        //战斗开始时  回避+5
        List<Player> players = GameManager.instance.model.playerList;
        for (int i = 0; i < players.Count; i++)
        {
            players[i].dodge += 5;
            if (players[i].dodge > 75) players[i].dodge = 75;
        }
        buffshow = 2;
        return true;
    }
}
