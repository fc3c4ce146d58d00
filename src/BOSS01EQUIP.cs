/*
 * Boss equipment for Character's battle hooks. At battle start it grants three invulnerable hits
 * and two full refills, and adds a wing object. In a skill it calls FenLie one time in three and
 * returns a 1.15 multiplier. When hit, it spends invulnerability first by zeroing the hit's attack
 * in model.bAtk, and destroys the wings when the last charge is used. Refills can only trigger
 * once all invulnerable hits are gone.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class BOSS01EQUIP : EnemyEquip
{
    public int wudiTime;//无敌次数
    public int guiyuan;
    public GameObject wings;//翅膀
    public override bool OnStartBattle(out int buffshow)
    {
        this.wudiTime = 3;
        this.guiyuan = 2;
        wings = GameManager.instance.AddWing(character);
        buffshow = 1;
        return true;
    }

    public override float OnUseSkill(Character enemy, out bool diejia, out bool isOFF)
    {
        diejia = true;

       

        //33%概率使敌人HP-1，武勇×1.15(不可叠加)

        int i = UnityEngine.Random.Range(0, 3);
        if (i == 0)
        {
            GameManager.instance.FenLie(character, enemy);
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
        if (wudiTime >0)
        {
            GameManager.instance.model.bAtk = 0;
            wudiTime--;
            if (wudiTime == 0)
            {
                UnityEngine.Object.Destroy(wings);
            }
            buffshow = 1;
            return true;
        }

        // A refill needs defence under 40% of its maximum. Heal(99) is capped at battleDefMax, so
        // 3/10 refills to 10/10.
        if((float)character.battleDef/ (float)character.battleDefMax < 0.4f &&  guiyuan!=0)
        {
            character.Heal(99);
            guiyuan--;
            buffshow = 1;
            return true;

        }


        buffshow = 0;
        return false;
    }

}
