/*
 * Each time the bearer starts an attack, it gains stats per shielded player.
 */
using System.Collections.Generic;

public class Weapon11 : Weapon
{
    public override bool OnStartAttack(out int buffshow)
    {
        List<Player> list = GameManager.instance.model.playerList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].isShield)
            {
                // With two shielded players, the bearer gains +2 attack and +2 max defence per
                // attack.
                character.AddAtk(1);
                character.AddDefMax(1);
            }
        }
        buffshow = 1;
        return true;
    }
}
