/*
 * When the owner is hit, half the time model.bAtk is halved by integer division (5 becomes 2). It
 * always reports no buff.
 */
using UnityEngine;
using DG.Tweening;
using System;
public class Cloth05 : ClothItem
{
    public override bool OnBeHit(Character character, out int buffshow)
    {
        //50%概率使该次武勇减半

        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            Model model = GameManager.instance.model;
            model.bAtk /= 2;
        }
        buffshow = 0;
        return false;
    }

}
