using UnityEngine;

public class Weapon16 : Weapon
{
    public override bool OnStartAttack(out int buffshow)
    {
        // Values 0..14 give a 15% chance to set bAtk to 999.
        if (Random.Range(0, 100) < 15)
        {
            int bDef = 999;
            GameManager.instance.model.bAtk = bDef;
            buffshow = 1;
            return true;
        }
        buffshow = 0;
        return false;
    }
}
