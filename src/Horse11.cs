/*
 * Raises the owner's maximum and current defence by 10 at battle start. At battle end, a random
 * player's characterDefine Atk and Def each gain 10, followed by ChickAtk and ChickDef; battle
 * stats are not touched.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class Horse11 : Horse
{
    public override bool OnStartBattle(out int buffshow)
    {
        //战斗开始时  气力上限+10
        character.AddDefMax(10);
        buffshow = 1;
        return true;
    }

    public override bool OnEndBattle(out int buffshow)
    {
        //战斗结束后 某一武将武勇与气力上限+10
        List<Player> players = GameManager.instance.model.playerList;
        // Keeps Range(0, 0) from running on an empty list.
        if(players.Count > 0)
        {
            Player player = players[UnityEngine.Random.Range(0, players.Count)];
            player.characterDefine.Atk += 10;
            player.ChickAtk();
            player.characterDefine.Def += 10;
            player.ChickDef();

            buffshow = 1;
            return true;
        }
        buffshow = 0;
        return false;
    }
}
