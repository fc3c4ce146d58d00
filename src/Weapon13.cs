/*
 * Turns each of the bearer's turns into two hits. Each hit is cut to 55%.
 */
using UnityEngine;

public class Weapon13 : Weapon
{
    /// <summary>
    /// Counts hits left in the current two-hit sequence. It is reset at battle start and whenever
    /// it reaches 0.
    /// </summary>
    int combo = 2;
    public override bool OnStartBattle(out int buffshow)
    {
        combo = 2;
        buffshow = 0;
        return false;
    }
    public override bool OnStartAttack(out int buffshow)
    {
        if (combo <= 0)
        {
            combo = 2;
        }

        // Truncated, so a bAtk of 10 becomes 5.
        GameManager.instance.model.bAtk = (int)(GameManager.instance.model.bAtk * 0.55f);
        buffshow = 0;
        return false;
    }

    public override bool OnAfterAttack(out int buffshow)
    {
        // Trace: combo goes 2 to 1 after the first hit, which triggers the repeat. It goes 1 to 0
        // after the second, with no repeat. The next OnStartAttack resets it to 2.
        combo--;
        if (combo == 1)
        {
            GameManager.instance.model.isPlayerAttack = true;
            // Steps whichPlayerAttack back one, wrapping to playerList.Count when it drops below
            // 0.
            GameManager.instance.model.whichPlayerAttack--;
            if (GameManager.instance.model.whichPlayerAttack < 0)
            {
                GameManager.instance.model.whichPlayerAttack = GameManager.instance.model.playerList.Count;
            }
        }
        buffshow = 0;
        return false;
    }
}
