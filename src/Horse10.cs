/*
 * Before battle, a Player owner with weapon ID 42 and clothing ID 18 strips the shields from every
 * other player and deals each one Hurt(99), clamped to 60. It then gains attack and maximum
 * defence for each other player. Every path returns false with buffshow 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class Horse10:Horse
{
    public override bool OnBeforeBattle(out int buffshow)
    {
        if (character is Player)
        {
            Player player = (Player)character;
            //君临天下飛，緞帛戰衣
            //移除本处武将以外的孙策，每１孙策，武勇+２，气力上限+５，           
            if (player.weaponDefine.ID == 42 && player.clothDefine.ID == 18)
            {
                List<Player> players = GameManager.instance.model.playerList;
                List<Player> otherSun = new List<Player>();               
                // Counts everyone but the owner: 3 players give 2, which means +4 attack and +10
                // maximum defence.
                int sunchild = players.Count - 1;
                for(int i = 0; i < players.Count; i++)
                {
                    if (players[i] != character)
                    {
                        otherSun.Add(players[i]);
                    }
                }
                for (int i = otherSun.Count - 1; i >= 0; i--)
                {
                    otherSun[i].RemoveShield();
                    otherSun[i].Hurt(99);
                }
                character.AddAtk((2 * sunchild));
                character.AddDefMax((5 * sunchild));

                buffshow = 0;
                return false;
            }
            buffshow = 0;
            return false;
            
        }
        else
        {
            buffshow = 0;
            return false;
        }


    

    }
}
