/*
 * On a critical hit, every player gains 1 attack and 1 maximum defence. AddDefMax raises current
 * defence by 1 as well.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Horse07 : Horse
{
    public override bool OnCrit(out int buffshow)
    {
        //武将造成小暴时，全员气力上限+1，武勇+1
        List<Player> players = GameManager.instance.model.playerList;
        for (int i = 0; i < players.Count; i++)
        {
            players[i].AddDefMax(1);
            players[i].AddAtk(1);
        }
        buffshow = 2;
        return true;
    }

}
