/*
 * Trades defence for dodge. At battle start, dodge rises by 2 × (maximum − 1), with that bonus
 * capped at 60, and defence drops to 1. At battle end, maximum − 1 is healed back.
 */
using UnityEngine;
using DG.Tweening;
public class Cloth09 : ClothItem
{
    public override bool OnStartBattle(out int buffshow)
    {
        //战斗开始时，气力降为1，
        //该战斗中，回避+2×(气力上限-1)（最大75）
        //战斗结束后，回复气力
        int addNum = 2 * (character.battleDefMax - 1);
        if (addNum > 60) addNum = 60;
        character.dodge += addNum;
        if (character.dodge > 75) character.dodge = 75;
        // Example: 10/10 gives +18 dodge, and Hurt(9) leaves 1/10. OnEndBattle later heals 9, back
        // to 10/10.
        character.Hurt(character.battleDef - 1);
        buffshow = 1;
        return true;
    }

    public override bool OnEndBattle(out int buffshow)
    {
        int addNum = character.battleDefMax - 1;
        character.Heal(addNum);
        buffshow = 0;
        return false;
    }
}
