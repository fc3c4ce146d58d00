/*
 * Heals the owner by 2 each time OnDodge runs.
 */
using UnityEngine;
using DG.Tweening;
public class Horse02 : Horse
{
    public override bool OnDodge(out int buffshow)
    {
        //响应成功时，恢复2点气力

        character.Heal(2);
        buffshow = 1;
        return true;
    }
}
