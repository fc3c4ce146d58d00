/*
 * Heals the owner by 2 each time OnPeopleDie runs, reporting buff 1.
 */
using UnityEngine;
using DG.Tweening;
public class Cloth10 : ClothItem
{
    public override bool OnPeopleDie(out int buffshow)
    {
        //当友军死亡时，气力恢复2

        character.Heal(2);
        buffshow = 1;
        return true;
    }


}
