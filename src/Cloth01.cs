/*
 * At battle start, raises the owner's dodge by 15, capped at 75.
 */
using UnityEngine;
using DG.Tweening;

public class Cloth01 : ClothItem
{
    public override bool OnStartBattle(out int buffshow)
    {
        character.dodge += 15;
        if (character.dodge > 75) character.dodge = 75;
        buffshow = 0;
        return false;
    }
}
