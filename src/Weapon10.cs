/*
 * On each skill use there is a 10% chance to call fire, which returns 2.
 */
using UnityEngine;

public class Weapon10 : Weapon
{
    public override float OnUseSkill(Character enemy, out bool diejia, out bool isOFF)
    {
        diejia = true;
        // Random.Range(0, 100) yields 0 to 99, so ten values out of a hundred pass.
        if (Random.Range(0, 100) < 10)
        {
            GameManager.instance.CallFire(character);
            isOFF = true;
            return 2;
        }
        isOFF = false;
        return 0;
    }
}
