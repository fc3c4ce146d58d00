/*
 * Each time the owner is hit, lowers model.bAtk by 2 and reports no buff.
 */
using UnityEngine;
using DG.Tweening;
public class Cloth08 : ClothItem
{
    public override bool OnBeHit(Character character, out int buffshow)
    {
        //当敌人攻击时，该次武勇-2
        GameManager.instance.model.bAtk -= 2;
        buffshow = 0;
        return false;
    }

}
