/*
 * When this item fires on death, every player gains 8 dodge, capped at 75, and 8 hit, uncapped. It
 * reports buff code 2.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class Cloth04 : ClothItem
{
    public override bool OnDie(out int buffshow)
    {
        //响应时，所有武将回避和抵消率+8


        List<Player> players = GameManager.instance.model.playerList;
        for (int i = 0; i < players.Count; i++)
        {
            players[i].dodge += 8;
            if (players[i].dodge > 75) players[i].dodge = 75;

            players[i].hit += 8;
        }
        buffshow = 2;
        return true;

    }



}
