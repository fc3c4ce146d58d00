/*
 * Each time the bearer starts an attack, every player in the player list heals by 1.
 */
using System.Collections.Generic;

public class Weapon12 : Weapon
{
    public override bool OnStartAttack(out int buffshow)
    {
        List<Player> list = GameManager.instance.model.playerList;
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Heal(1);
        }
        buffshow = 2;
        return true;
    }
}
