/*
 * On death, gives every player a shield through AddShield, which leaves already shielded players
 * unchanged. It reports buff code 2.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class Cloth07 : ClothItem
{
    public override bool OnDie(out int buffshow)
    {
        //响应时，所有武将获得1层萌盾
        List<Player> players = GameManager.instance.model.playerList;
        for (int i = 0; i < players.Count; i++)
        {
            players[i].AddShield();
        }
        buffshow = 2;
        return true;

    }

}
