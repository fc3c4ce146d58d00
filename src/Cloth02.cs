/*
 * At battle start, adds 100 to the owner's beCrit with no cap.
 */
using UnityEngine;
using DG.Tweening;
public class Cloth02 : ClothItem
{
    public override bool OnStartBattle(out int buffshow)
    {
        character.beCrit += 100;
        buffshow = 0;
        return false;
    }
}
