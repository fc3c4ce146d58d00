/*
 * On each skill use there is a 3% chance to call a dragon, which returns 10.
 */
using UnityEngine;

public class Weapon17 : Weapon
{
    public override float OnUseSkill(Character enemy, out bool diejia, out bool isOFF)
    {
        diejia = true;
        // Random.Range(0, 100) gives 0 to 99, so only 0, 1 and 2 pass.
        if (Random.Range(0, 100) < 3)
        {
            GameManager.instance.CallDragon(character);
            isOFF = true;
            return 10;
        }
        isOFF = false;
        return 0;
    }
}
