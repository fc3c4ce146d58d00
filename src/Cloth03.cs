/*
 * When the owner is hit, a Range(0, 100) roll under 15 zeroes the hit's attack in model.bAtk and
 * reports buff 1.
 */
using UnityEngine;
using DG.Tweening;
using System;
public class Cloth03 : ClothItem
{
    public override bool OnBeHit(Character character, out int buffshow)
    {
        //15%概率免疫攻击

        if (UnityEngine.Random.Range(0, 100) < 15)
        {
            GameManager.instance.model.bAtk = 0;
            buffshow = 1;
            return true;
        }
        buffshow = 0;
        return false;
    }

}
