/*
 * Only an owner at placeInList 0 gets +2 attack and +4 maximum defence, but buff 1 is reported
 * either way.
 */
using UnityEngine;
using DG.Tweening;


public class Horse06 : Horse
{


    public override bool OnStartBattle(out int buffshow)
    {
        //最先攻击时 其气力上限 +4 其武勇+2

        if (character.placeInList == 0)
        {
            character.AddAtk(2);
            character.AddDefMax(4);
        }
        buffshow = 1;
        return true ;
    }



}
