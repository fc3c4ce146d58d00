/*
 * When an ally dies, raises the owner's dodge by 10, capped at 75, and hit by 10.
 */
using UnityEngine;
using DG.Tweening;
public class Cloth14 : ClothItem
{
    public override bool OnPeopleDie(out int buffshow)
    {

        //响应时，回避和抵消率+10
        character.dodge += 10;
        if (character.dodge > 75) character.dodge = 75;
        character.hit += 10;
        buffshow = 1;
        return true;
    }


}
