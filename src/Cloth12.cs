/*
 * Gives the owner a shield at battle start; an owner that already has one is unchanged.
 */
using UnityEngine;
using DG.Tweening;
public class Cloth12 : ClothItem
{
    public override bool OnStartBattle(out int buffshow)
    {
        //战斗开始时，获得一层盾

        this.character.AddShield();
        buffshow = 1;
        return true;
    }

}
