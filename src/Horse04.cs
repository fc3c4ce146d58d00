/*
 * At battle start, adds 200 to the owner's hit with no cap.
 */
using UnityEngine;
using DG.Tweening;
public class Horse04 : Horse
{
    public override bool OnStartBattle(out int buffshow)
    {
        //战斗开始时，抵消率+200
        character.hit += 200;
        buffshow = 0;
        return false;
    }
}
