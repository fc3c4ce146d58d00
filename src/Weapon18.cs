/*
 * At battle start, every enemy in the enemy list loses 1 attack and 1 max defence.
 */
using System.Collections.Generic;

public class Weapon18 : Weapon
{
    public override bool OnStartBattle(out int buffshow)
    {
        List<Enemy> list = GameManager.instance.model.enemyList;
        for (int i = 0; i < list.Count; i++)
        {
            list[i].AddAtk(-1);
            list[i].AddDefMax(-1);
        }
        buffshow = 4;
        return true;
    }
}
