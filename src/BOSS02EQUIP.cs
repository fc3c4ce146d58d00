/*
 * Boss item: in a skill, one time in three it calls ZhaoLei and returns a 1.15 multiplier,
 * otherwise 0. When hit below 40% of maximum defence, it refills defence once per battle.
 * OnStartBattle arms that single refill.
 */
using UnityEngine;
using DG.Tweening;
using System;
public class BOSS02EQUIP : EnemyEquip
{
    public int guiyuan;
    public override bool OnStartBattle(out int buffshow)
    {
       this.guiyuan = 1;
        buffshow = 0;
        return false;
    }

    public override float OnUseSkill(Character enemy, out bool diejia, out bool isOFF)
    {
        //33%概率使敌人HP-1，武勇×1.15(不可叠加)

        diejia = true;
        // Range(0, 3) gives 0, 1 or 2, so i == 0 is a one-in-three chance.
        int i = UnityEngine.Random.Range(0, 3);
        if (i == 0)
        {
            GameManager.instance.ZhaoLei(character, enemy);
            isOFF = true;
            return 1.15f;
            
        }
        else
        {
            isOFF = false;
            return 0;
        }
    }

    public override bool OnBeHit(Character enemy, out int buffshow)
    {
        //气力低于40%时，回复满气力（仅一次）
        if((float)character.battleDef/(float)character.battleDefMax < 0.4f && guiyuan != 0)
        {
            character.Heal(99);
            guiyuan = 0;
            buffshow = 1;
            return true;

        }
        buffshow = 0;
        return false;
    }
}
