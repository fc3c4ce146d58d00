/*
 * Alternates its skill: NuTao fires on the first use in a battle, is skipped on the next, and so
 * on.
 */
using UnityEngine;

public class Weapon26 : Weapon
{
    /// <summary>
    /// This is true right after NuTao fires, so the next use is skipped and clears it.
    /// </summary>
    public bool isNext;
    public override bool OnStartBattle(out int buffShow)
    {
        // Clearing it at battle start makes each battle open with NuTao. The base hook then
        // supplies buffShow and the return value.
        isNext = false;
        return base.OnStartBattle(out buffShow);
    }
    public override float OnUseSkill(Character enemy, out bool diejia, out bool isOFF)
    {
        diejia = true;
        if (!isNext)
        {
            isNext = true;
            GameManager.instance.NuTao(character, enemy);
            isOFF = true;
            return 2;
        }
        // Trace: use 1 fires and sets true. Use 2 returns 0 and sets false. Use 3 fires again.
        isNext = false;
        isOFF = false;
        return 0;
    }
}
