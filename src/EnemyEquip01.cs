/*
 * Before each attack, adds 2 to the owner's attack, capped at 30 by AddAtk.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyEquip01:EnemyEquip
{
    public override bool OnStartAttack(out int buffshow)
    {
        //武勇 +2
        character.AddAtk(2);

        buffshow = 1;
        return true;
    }


 }
