/*
 * Base class for all equipment. character is the owner and enemy the opposing Character. Each
 * virtual hook does nothing and returns false with buffShow 0. The overrides here return true
 * together with a buffShow code of 1 to 4, and false together with 0.
 */
using UnityEngine;

public class Equipment
{
    public Character character;
    public Character enemy;
    public virtual bool OnBeforeBattle(out int buffShow)
    {
        buffShow = 0;
        return false;
    }

    public virtual bool OnStartBattle(out int buffShow)
    {
        buffShow = 0;
        return false;
    }

    public virtual bool OnEndBattle(out int buffShow)
    {
        buffShow = 0;
        return false;
    }

    public virtual bool OnStartAttack(out int buffShow)
    {
        buffShow = 0;
        return false;
    }

    public virtual bool OnAfterAttack(out int buffShow)
    {
        buffShow = 0;
        return false;
    }

    public virtual bool OnHit(out int buffShow)
    {
        buffShow = 0;
        return false;
    }
    public virtual bool OnKill(out int buffShow)
    {
        buffShow = 0;
        return false;
    }
    public virtual bool OnCrit(out int buffShow)
    {
        buffShow = 0;
        return false;
    }
    public virtual bool OnPeopleDie(out int buffShow)
    {
        buffShow = 0;
        return false;
    }
    public virtual bool OnDodge(out int buffShow)
    {
        buffShow = 0;
        return false;
    }

    public virtual bool OnDie(out int buffShow)
    {
        buffShow = 0;
        return false;
    }
    /// <summary>
    /// The parameter shares its name with the field, so an override that uses character here gets
    /// the passed Character, not the owner.
    /// </summary>
    public virtual bool OnBeHit(Character character,out int buffShow)
    {
        buffShow = 0;
        return false;
    }
    /// <summary>
    /// Returns a multiplier, where 0 means no effect. The overrides shown set isOFF true only when
    /// they return a non-zero value.
    /// </summary>
    public virtual float OnUseSkill(Character character, out bool diejia, out bool isOFF)
    {
        isOFF = false;
        diejia = true;
        return 0;
    }

    
}
