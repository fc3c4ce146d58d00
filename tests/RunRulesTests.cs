/*
 * Checks the rules a run rests on, mostly by calling Model lookups and hero methods directly after
 * StartGame, and running a battle only where a stage must spawn. Lookups by ID return a fresh
 * effect object whose class is named after that ID. Heroes recount attack and defence from base
 * stats, experience and gear within caps. A year's enemy line-up comes from the wei, shu or wu
 * stage table, chosen by the HardLevel pref.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that a run rests on: effect objects, a hero's recount, the stage tables.</summary>
public class RunRulesTests : HostTest
{
    [Fact]
    public void EachHeroGetsItsOwnEffectObjectOfTheMappedClass()
    {
        StartGame();
        // Weapon i maps to class Weapon(i+1) with two digits, for example 0 to Weapon01; cloths
        // follow the same rule.
        for (int i = 0; i < 26; i++) Assert.Equal("Weapon" + (i + 1).ToString("00"), Model.GetWeapon(i).weapon.GetType().Name);
        for (int i = 0; i < 15; i++) Assert.Equal("Cloth" + (i + 1).ToString("00"), Model.GetCloth(i).cloth.GetType().Name);
        // Horses 0 to 2 use the plain Horse class; from 3 the numbering is shifted by two, so 3
        // maps to Horse01.
        for (int i = 0; i < 3; i++) Assert.Equal(typeof(Horse), Model.GetHorse(i).horse.GetType());
        for (int i = 3; i < 15; i++) Assert.Equal("Horse" + (i - 2).ToString("00"), Model.GetHorse(i).horse.GetType().Name);
        // Each lookup builds a new effect object, so heroes never share one weapon instance.
        Assert.NotSame(Model.GetWeapon(20).weapon, Model.GetWeapon(20).weapon);
    }

    [Fact]
    public void RecountAddsLevelsAndGearWithinTheCapsAndKeepsTheLoss()
    {
        StartGame(0);
        var hero = Model.playerList[0];
        // Hero 0 starts with attack 21 and defence maximum 48, and every piece of gear points back
        // at the hero.
        Assert.Equal((21, 48), (hero.battleAtk, hero.battleDefMax));
        Assert.All(new Equipment[] { hero.weaponDefine.weapon, hero.clothDefine.cloth, hero.horseDefine.horse }, e => Assert.Same(hero, e.character));

        hero.weaponDefine = Model.GetWeapon(18);
        hero.clothDefine = Model.GetCloth(2);
        // AddExp goes into battle experience, so exp stays 0 until BExpToExp moves it over.
        hero.AddExp(250);
        hero.AddWeaponExp(999);
        hero.AddClothExp(120);
        Assert.Equal(0, hero.exp);
        hero.BExpToExp();
        hero.battleDefLoss = 5;
        hero.ReCountAtk();
        hero.ReCountDef();
        // With the new gear and levels, attack reaches 30, the cap also used for enemies.
        Assert.Equal(30, hero.battleAtk);
        // 48 + 2 + 4 * 1.2 = 54.8, truncated to 54 by the int cast.
        Assert.Equal((int)(48 + 2 + 4 * 1.2f), hero.battleDefMax);
        Assert.Equal(hero.battleDefMax - 5, hero.battleDef);
        Assert.Equal("num" + hero.battleDef, hero.DefSp.sprite.name);

        // A negative loss doesn't lift defence above the maximum.
        hero.battleDefLoss = -4;
        hero.ReCountDef();
        Assert.Equal(hero.battleDefMax, hero.battleDef);

        // Base defence 600 is clamped to a maximum of 60, and a loss of 99 still leaves at least 1
        // defence.
        hero.characterDefine.Def = 600;
        hero.battleDefLoss = 99;
        hero.ReCountDef();
        Assert.Equal((60, 1), (hero.battleDefMax, hero.battleDef));
    }

    [Fact]
    public void IntoBattleResetsTheBattleStats()
    {
        StartGame(0);
        var hero = Model.playerList[0];
        hero.horseDefine = Model.GetHorse(5);
        hero.horseRate = 2;
        hero.horseExp = 300;
        (hero.crit, hero.critadd, hero.beCrit, hero.rebornTime, hero.isWeek, hero.hit) = (50, 1f, 5, 2, true, 3);
        hero.AddExp(400);
        hero.IntoBattle();
        Assert.Equal((10, 0, 0f, 0, 0, false), (hero.hit, hero.crit, hero.critadd, hero.beCrit, hero.rebornTime, hero.isWeek));
        // 10 + 7 + 2 * 2 + 3 = 24: horse rate 2 adds two per point, as in the horse market test.
        Assert.Equal(10 + 7 + 2 * 2 + 3, hero.dodge);
        Assert.Equal(0, hero.bexp);

        hero.horseRate = 3;
        // AddHorseRate leaves a rate that is already 3 unchanged.
        hero.AddHorseRate();
        Assert.Equal(3, hero.horseRate);
        hero.characterDefine.Atk = 590;
        // Base attack 590 doesn't pass the check; at 610 it does, and Atk is clamped to 600.
        hero.ChickAtk();
        Assert.False(hero.ChickDefineAtk());
        hero.characterDefine.Atk += 20;
        hero.ChickAtk();
        Assert.True(hero.ChickDefineAtk());
        Assert.Equal(600, hero.characterDefine.Atk);
    }

    [Theory]
    [InlineData(1f, "wei")]
    [InlineData(1.2f, "shu")]
    [InlineData(1.35f, "wu")]
    public void TheStageRowOfTheYearFollowsHardLevel(float hardLevel, string table)
    {
        StartGame(3, 4, 5);
        PlayerPrefs.SetFloat("HardLevel", hardLevel);
        Model.whichYear = 7;
        // Year 7 reads row 6 of the table. The first enemy is there after 0.1 s, and the rest of
        // the row follows within three more seconds.
        Run("click PrepareBattle", "wait 0.1");
        var row = table == "wei" ? Model.GetWei(6) : table == "shu" ? Model.GetShu(6) : Model.GetWu(6);
        Assert.Equal(row.one, Model.enemyList[0].characterDefine.ID);
        Run("wait 3");
        // Only the first Num IDs of the row spawn, in row order.
        var ids = new[] { row.one, row.two, row.three, row.four, row.five }.Take(row.Num);
        Assert.Equal(ids, Model.enemyList.Take(row.Num).Select(e => e.characterDefine.ID));
        var enemy = Model.enemyList[0];
        // Enemy attack is Atk / 20 * 24 / 18 * hardLevel, capped at 30 and truncated.
        Assert.Equal((int)System.Math.Min(30, enemy.characterDefine.Atk / 20f * (24 / 18f) * hardLevel), enemy.battleAtk);
    }

    [Fact]
    public void EachWeaponGoesOnlyToTheHeroTypeTheTableNames()
    {
        // Heroes 0 and 8 have different types, so each weapon should fit exactly one of them.
        StartGame(0, 8);
        Run("click OpenWuQiDian");
        var icon = View.weaponIcoms[0];
        for (int i = 0; i < Model.weaponDic.Length; i++)
            foreach (var hero in Model.playerList)
            {
                (icon.whichOne, Model.step) = (i, 5);
                icon.gameObject.SetActive(true);
                Drag(icon, hero);
                // Chained equality: equipping must happen exactly when the weapon's Type equals
                // the hero's Type. The weapon's name labels any failure.
                Assert.True(Model.weaponDic[i].Type == hero.characterDefine.Type == (hero.weaponDefine.ID == i), Model.weaponDic[i].Name);
            }
    }

    [Fact]
    public void AnEnemyDebuffLandsOnItsTarget()
    {
        StartGame(0);
        Game.AddEnemy();
        Run("wait 0.6");
        var hero = Model.playerList[0];
        // An enemy debuff spawns its Neff effect at the target hero's position.
        Game.ShowEnemyBuff(Model.enemyList[0], hero, 3);
        Assert.Equal(hero.transform.position, GameObject.Find("Neff(Clone)").transform.position);
    }
}
