/*
 * On a kill, sets isPlayerAttack and steps whichPlayerAttack back by one. A negative index wraps
 * to playerList.Count.
 */
using UnityEngine;
using DG.Tweening;
public class Horse03 : Horse
{
    public override bool OnKill(out int buffshow)
    {
        //攻击后 上一个攻击的将领再攻击

        Model model = GameManager.instance.model;
        model.isPlayerAttack = true;
        model.whichPlayerAttack -= 1;
        if (model.whichPlayerAttack < 0)
        {
            model.whichPlayerAttack = model.playerList.Count;
        }

        buffshow = 1;
        return true;
    }
}
