/*
 * At battle start the bearer gains 200 hit. On each kill it heals a third of battleDefMax.
 */
using UnityEngine;

public class Weapon14 : Weapon
{
    public override bool OnStartBattle(out int buffshow)
    {
        character.hit += 200;
        buffshow = 0;
        return false;
    }
    public override bool OnKill(out int buffshow)
    {
        // Integer division, so a battleDefMax of 10 heals 3.
        int add = character.battleDefMax / 3;
        character.Heal(add);
        buffshow = 1;
        return true;
    }
}
