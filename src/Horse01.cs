/*
 * When hit, lowers by 1 the attack of the Character passed in, a parameter that shadows the owner
 * field.
 */
using UnityEngine;
using DG.Tweening;

public class Horse01 : Horse
{
    public override bool OnBeHit(Character character,out int buffshow)
    {
        //敌人攻击后 某一武将的武勇 -1

        character.AddAtk(-1);
        buffshow = 3;
        return true;
    }
}
