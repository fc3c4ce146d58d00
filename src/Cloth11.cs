/*
 * At battle start, raises both maximum and current defence by 6 through AddDefMax.
 */
using UnityEngine;
using DG.Tweening;

public class Cloth11 : ClothItem
{
    public override bool OnStartBattle(out int buffshow)
    {
        //战斗开始时 气力上限+6
        this.character.AddDefMax(6);
        buffshow = 1;
        return true;
    }

}
