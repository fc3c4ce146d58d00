/*
 * Gives the bearer a random two to four hits per turn. Each hit is cut to 35%.
 */
using UnityEngine;

public class Weapon21 : Weapon
{
    /// <summary>
    /// Random.Range on ints excludes the upper bound, so combo is 2, 3 or 4.
    /// </summary>
    int combo = Random.Range(2, 5);
    public override bool OnStartBattle(out int buffshow)
    {
        combo = Random.Range(2, 5);
        buffshow = 0;
        return false;
    }
    public override bool OnStartAttack(out int buffshow)
    {
        if (combo <= 0)
        {
            // A new count is drawn only once the previous sequence has run out.
            combo = Random.Range(2, 5);
        }

        // Truncated, so a bAtk of 10 becomes 3.
        GameManager.instance.model.bAtk = (int)(GameManager.instance.model.bAtk * 0.35f);
        buffshow = 0;
        return false;
    }

    public override bool OnAfterAttack(out int buffshow)
    {
        // Trace with combo 3: it drops to 2 and repeats, then to 1 and repeats, then to 0 and
        // stops. That makes three hits in all.
        combo--;
        if (combo > 0)
        {
            GameManager.instance.model.isPlayerAttack = true;
            GameManager.instance.model.whichPlayerAttack--;
            if (GameManager.instance.model.whichPlayerAttack < 0)
            {
                // Wraps to playerList.Count when stepping back passes below 0.
                GameManager.instance.model.whichPlayerAttack = GameManager.instance.model.playerList.Count;
            }
        }
        buffshow = 0;
        return false;
    }
}
