/*
 * On each skill use, there is a 30% chance to trigger LieDI against the given enemy.
 */
using UnityEngine;

public class Weapon25 : Weapon
{
    public override float OnUseSkill(Character enemy, out bool diejia, out bool isOFF)
    {
        if (Random.Range(0, 100) < 30)
        {
            GameManager.instance.LieDI(character, enemy);
            isOFF = true;
            // Unlike the other skill weapons, a successful trigger sets diejia to false. It stays
            // true only when the skill does not fire.
            diejia = false;
            return 2;
        }
        isOFF = false;
        diejia = true;
        return 0;
    }
}
