/*
 * At battle start, if at least six players ride horse ID 14, every player gains 2 attack and 2
 * maximum defence and buff code 2 is reported. Otherwise nothing changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class Horse12 : Horse
{
    public override bool OnStartBattle(out int buffshow)
    {
        List<Player> players = GameManager.instance.model.playerList;
        // 战斗开始时,本方6骑将获得全员2武勇 全员2气力上限
        if (players.Count < 6)
        {
            // Fewer than six players can never reach a count of six, so the scan is skipped.
            buffshow = 0;
            return false;
        }
        int count = 0;
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].horseDefine.ID == 14) count++;
        }
        if (count >= 6)
        {
            for (int i = 0; i < players.Count; i++)
            {
                players[i].AddAtk(2);
                players[i].AddDefMax(2);
            }
            buffshow = 2;
            return true;
        }
        buffshow = 0;
        return false;
      
    }
}
