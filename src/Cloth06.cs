/*
 * At battle start, sets rebornTime to 1, replacing any earlier value, so Hurt can revive the owner
 * once.
 */
using UnityEngine;
using DG.Tweening;
public class Cloth06 : ClothItem
{
    public override bool OnStartBattle(out int buffshow)
    {
        //给武将增加一次復活的機會，但不能超過上限
        character.rebornTime = 1;
        buffshow = 0;
        return false;
    }
}
