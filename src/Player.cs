using System;
using UnityEngine;

/// <summary>
/// The player's hero: three gear slots, four experience tracks (hero, weapon, cloth, horse) and
/// the battle stats counted from them.
/// </summary>
public class Player : Character
{
    public WeaponDefine weaponDefine;
    public ClothDefine clothDefine;
    public HorseDefine horseDefine;

    public int exp;
    public int weaponExp;
    public int clothExp;
    public int horseExp;
    // The whole experience during a battle: IntoBattle copies exp, AddExp adds to it, BExpToExp keeps it.
    public int bexp;
    public int bweaponExp;
    public int bclothExp;
    public int bhorseExp;

    public int horseRate;//马匹品质 0..3
    public bool isCut;
    public bool isKuiHua;

    public Action OnWeaponChange;
    public Action OnClothChange;
    public Action OnHorseChange;

    void Awake()
    {
        // Empty slots hold a define with ID -1 and a plain effect, so battle hooks always have one.
        weaponDefine = new WeaponDefine();
        weaponDefine.ID = -1;
        weaponDefine.weapon = new Weapon();
        weaponDefine.weapon.character = this;
        clothDefine = new ClothDefine();
        clothDefine.ID = -1;
        clothDefine.cloth = new ClothItem();
        clothDefine.cloth.character = this;
        horseDefine = new HorseDefine();
        horseDefine.ID = -1;
        horseDefine.horse = new Horse();
        horseDefine.horse.character = this;
    }

    /// <summary>
    /// The level of an experience track: one per 100, at most 5.
    /// </summary>
    public static int Level(int trackExp)
    {
        return Mathf.Min(trackExp / 100, 5);
    }

    /// <summary>
    /// Atk/20 + hero level + weapon Atk/20 x (1 + weapon level/5), truncated to 0..30. Full weapon
    /// level doubles the weapon's part.
    /// </summary>
    public void ReCountAtk()
    {
        float atk = characterDefine.Atk / 20.0f + Level(exp) + weaponDefine.Atk / 20.0f * (1 + Level(weaponExp) / 5.0f);
        battleAtk = Mathf.Clamp((int)atk, 0, 30);
        ShowAtkNum();
    }

    /// <summary>
    /// Def/10 + hero level + cloth Def/10 x (1 + cloth level/5), truncated to 1..60, less the
    /// stamina lost (at least 1 left, at most the maximum).
    /// </summary>
    public void ReCountDef()
    {
        float def = characterDefine.Def / 10.0f + Level(exp) + clothDefine.Def / 10.0f * (1 + Level(clothExp) / 5.0f);
        battleDefMax = Mathf.Clamp((int)def, 1, 60);
        battleDef = Mathf.Clamp(battleDefMax - battleDefLoss, 1, battleDefMax);
        ShowDefNum();
    }

    /// <summary>
    /// Resets the battle stats at the start of a battle; dodge is 10 + horse Dodge + horseRate x 2
    /// + horse level, at most 75.
    /// </summary>
    public void IntoBattle()
    {
        hit = 10;
        crit = 0;
        critadd = 0;
        beCrit = 0;
        rebornTime = 0;
        isWeek = false;
        dodge = Mathf.Min(10 + horseDefine.Dodge + horseRate * 2 + Level(horseExp), 75);

        bexp = exp;
        bweaponExp = weaponExp;
        bclothExp = clothExp;
        bhorseExp = horseExp;

        ReCountAtk();
        ReCountDef();
    }

    public void AddExp(int num)
    {
        bexp += num;
    }

    public void AddWeaponExp(int num)
    {
        bweaponExp += num;
    }

    public void AddClothExp(int num)
    {
        bclothExp += num;
    }

    public void AddHorseExp(int num)
    {
        bhorseExp += num;
    }

    public void BExpToExp()
    {
        exp = bexp;
        weaponExp = bweaponExp;
        clothExp = bclothExp;
        horseExp = bhorseExp;
    }

    /// <summary>
    /// True when base Atk is at its cap of 600 (30 after the /20).
    /// </summary>
    public bool ChickDefineAtk()
    {
        return characterDefine.Atk >= 600;
    }

    /// <summary>
    /// True when base Def is at its cap of 600 (60 after the /10).
    /// </summary>
    public bool ChickDefineDef()
    {
        return characterDefine.Def >= 600;
    }

    public void ChickAtk()
    {
        if (characterDefine.Atk > 600)
        {
            characterDefine.Atk = 600;
        }
        ReCountAtk();
    }

    public void ChickDef()
    {
        if (characterDefine.Def > 600)
        {
            characterDefine.Def = 600;
        }
        ReCountDef();
    }

    /// <summary>
    /// Raises the horse quality by one, up to 3 (极品).
    /// </summary>
    public void AddHorseRate()
    {
        if (horseRate < 3)
        {
            horseRate++;
        }
    }

    private void OnMouseDown()
    {
        GameManager.instance.ChoseCharacter(this);
    }

    protected override void OnRemoveList()
    {
        GameManager.instance.RemoveList(this);
    }

    protected override void OnHpZero()
    {
        GameManager.instance.RemovePlayerBattle(this);
    }
}
