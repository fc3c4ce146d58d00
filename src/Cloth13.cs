/*
 * Acts on skills only. For a Player owner with weapon ID 42, a skill has a 43% chance to call
 * LieDI and return a 2× multiplier. Every other case returns 0 with isOFF false. OnStartBattle
 * reads the weapon ID but returns the base result, false with buff 0.
 */
using UnityEngine;
using DG.Tweening;
using System;
public class Cloth13 : ClothItem
{
    public override bool OnStartBattle(out int buffShow)
    {

        Player player;
        if (character is Player)
        {
            player = (Player)character;
            int weaponId = player.weaponDefine.ID;
        }

        return base.OnStartBattle(out buffShow);
    }
    public override float OnUseSkill(Character enemy, out bool diejia, out bool isOFF)
    {
        diejia = true;
        //绝影的衣服 
        if (character is Player)
        {
            Player player;
            player = (Player)character;
            // Owners holding any other weapon get no skill effect.
            if (player.weaponDefine.ID == 42)
            {

                //使用技能触发43%概率，武勇×2(不可叠加)；
                if (UnityEngine.Random.Range(0, 100) < 43)
                {
                    // Reached for roll values 0..42 of Range(0, 100), which is 43 in 100.
                    GameManager.instance.LieDI(character, enemy);
                    isOFF = true;
                    return 2f;
              
                }
                else
                {
                    isOFF = false;
                    return 0;
                }
            }
            else
            {
                isOFF = false;
                return 0;
            }
        }
        else
        {
            isOFF = false;
            return 0;
        }
    }



}
