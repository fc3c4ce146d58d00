/*
 * Before each attack, adds 2 to the owner's attack, capped at 30 by AddAtk.
 */
using UnityEngine;

using DG.Tweening;
using System;

[Serializable]
public class Weapon01 : Weapon
{
    //攻击时 武勇 +2
    public override bool OnStartAttack(out int buffshow)
    {
        character.AddAtk(2);

        buffshow = 1;
        return true;
    }
}
