/*
 * After an attack, heals a fifth of the maximum 40% of the time, when p is 60..99. A maximum of 12
 * heals 2, and a maximum under 5 heals 0.
 */
using UnityEngine;
using DG.Tweening;
using System;
public class EnemyEquip02 : EnemyEquip
{
    public override bool OnAfterAttack(out int buffshow)
    {
       
        int p =  UnityEngine.Random.Range(0, 100);

        if (p >= 60)
        {
            int num = character.battleDefMax / 5;
            character.Heal(num);          
            buffshow = 1;
            return true;
        }
        
        buffshow = 0;
        return false;
    }
 }
