/*
 * At battle start, adds 8 dodge, capped at 75, and 8 hit to the owner.
 */
using UnityEngine;
using DG.Tweening;
public class Cloth15 : ClothItem
{
    public override bool OnStartBattle(out int buffshow)
    {
        //降毒之理
        character.dodge += 8;
        if (character.dodge > 75) character.dodge = 75;
        character.hit += 8;
        buffshow = 0;
        return false;
    }

}
