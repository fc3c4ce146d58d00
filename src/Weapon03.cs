/*
 * On every hit, sets isWeek on the enemy field and reports buff code 3.
 */
using UnityEngine;

using DG.Tweening;
using System;
[Serializable]
public class Weapon03 : Weapon
{
    public override bool OnHit(out int buffshow)
    {
        //攻击时设置虚弱状态
        enemy.isWeek = true;
        buffshow = 3;
        return true;
    }
}
