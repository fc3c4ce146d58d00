/*
 * Drives the game scene end to end. Each test loads scene 3 through StartGame, recruits heroes by
 * ID, sends typed click, tap, drag and wait commands, and then checks Model, View, PlayerPrefs and
 * the engine's scene and error counters. Tap and Drag aim at a component's world position, so a
 * test that sets an icon's whichOne before tapping or dragging it controls which goods are shown
 * or equipped, whatever the random stock was. Many assertions count steps: a run starts with five,
 * opening a shop or the tavern without a lord costs one, and each purchase or recruit costs one
 * more. Battle tests repeat one-second waits up to a cap, so a stuck battle fails instead of
 * hanging.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the game scene (scene 3) does, driven by the host's typed commands.</summary>
public class GameSceneTests : HostTest
{
    /// <summary>
    /// Keys into Model.characterDic. Heroes added in argument order fill playerList in that order,
    /// and the name assertions depend on that.
    /// </summary>
    const int LiuBei = 0, GuanYu = 3, ZhangFei = 4, ZhugeLiang = 8;

    /// <summary>
    /// At formats the x and y invariantly, so the host's tap lands on whatever sits at that point
    /// on screen.
    /// </summary>
    static void Tap(Component c) => Run("tap " + At(c.transform.position));
    /// <summary>
    /// Looks only at direct children of the canvas. Unity names an instantiated prefab with a
    /// "(Clone)" suffix, so this detects a popup spawned from the named prefab.
    /// </summary>
    static bool Shown(string prefab) => View.canvas.Cast<Transform>().Any(t => t.name == prefab + "(Clone)");

    [Fact]
    public void StartRestoresSoundSettingsAndContinuesTheSavedRun()
    {
        // The state is set up by hand, so every value checked after the reload must have passed
        // through the save.
        StartGame(LiuBei, ZhugeLiang);
        var hero = Model.playerList[0];
        hero.weaponDefine = Model.GetWeapon(1);
        hero.horseDefine = Model.GetHorse(14);
        hero.exp = 120;
        hero.weaponExp = 250;
        hero.battleDefLoss = 3;
        Model.whichYear = 3;
        Model.step = 6;
        // SetBGM turns music off, and OpenNextDayPanel writes the save; a later test sees it set
        // the Load pref to 1.
        Run("click SetBGM", "click OpenNextDayPanel");

        // Resetting the engine and loading scene 3 again leaves no live objects, so everything
        // checked below comes back from PlayerPrefs.
        Engine.Reset();
        Load(3);
        Run("wait 2");
        Assert.False(View.BGSHow.activeSelf);
        // Music stays off as saved, while the sound volume comes back at 0.8.
        Assert.False(SoundManager.instance.BGMAS.isPlaying);
        Assert.Equal(0.8f, SoundManager.instance.normalAS.volume);
        Assert.Equal(new[] { "刘备", "诸葛亮" }, Model.playerList.Select(p => p.characterDefine.Name));
        var loaded = Model.playerList[0];
        // Compares the year, the step, the weapon ID and both experience values in one tuple.
        Assert.Equal((3, 6, 1, 120, 250), (Model.whichYear, Model.step, loaded.weaponDefine.ID, loaded.exp, loaded.weaponExp));
        Assert.IsType<Weapon02>(loaded.weaponDefine.weapon);
        // The rebuilt weapon effect object must point back to the hero that was loaded, not to a
        // fresh one.
        Assert.Same(loaded, loaded.weaponDefine.weapon.character);
        Assert.Equal("horseTail9", loaded.HorseTailSp.sprite.name);
        // The saved battleDefLoss of 3 is reapplied, so current defence is three below the
        // recounted maximum.
        Assert.Equal(loaded.battleDefMax - 3, loaded.battleDef);
        Assert.Equal("普通状态", Model.gameState);
    }

    [Fact]
    public void SettingsAreKeptAndPanelsOpenAndClose()
    {
        StartGame();
        // Each toggle is clicked once from its default, which turns both off and stores 0 under
        // both prefs.
        Run("click OpenComfig", "click SetBGM", "click SetSound");
        Assert.True(View.ComfigPanel.activeSelf);
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("音乐"), PlayerPrefs.GetInt("音效")));
        Assert.False(SoundManager.instance.BGMAS.isPlaying);
        Assert.Equal(0f, SoundManager.instance.normalAS.volume);
        // A second SetBGM click turns music back on, and the toggle image changes to match.
        Run("click SetBGM", "click CloseComfig", "click OpenMap");
        Assert.True(SoundManager.instance.BGMAS.isPlaying);
        Assert.Equal("openClose1", View.soundImg[0].sprite.name);
        Assert.False(View.ComfigPanel.activeSelf);
        Assert.True(View.MapPanel.activeSelf);
        Run("click CloseMap");
        Assert.False(View.MapPanel.activeSelf);
    }

    [Fact]
    public void TavernCostsAStepAndHiresTheTappedCandidate()
    {
        StartGame();
        // Opening the tavern with no lord on the team costs a step: 5 becomes 4.
        Run("click OpenJiuGuan");
        Assert.Equal(4, Model.step);
        var candidate = View.jiuGuanPeoples.First(p => p.gameObject.activeSelf);
        // Tapping only selects the candidate and shows its description, which starts with the
        // hero's name.
        Tap(candidate);
        Assert.StartsWith(candidate.characterDefine.Name, View.ShowText.text);
        // Recruiting spends a second step (4 becomes 3), adds the hero and hides its slot so it
        // can't be hired twice.
        Run("click OnZhaoMuButtonDown");
        Assert.Equal(candidate.characterDefine.ID, Model.playerList.Single().characterDefine.ID);
        Assert.Equal(3, Model.step);
        Assert.False(candidate.gameObject.activeSelf);
        // Leaving the recruit view keeps the game in the tavern state rather than returning to the
        // normal state.
        Run("click OnQuitZhaoMuButtonDown");
        Assert.Equal("酒馆状态", Model.gameState);
    }

    [Fact]
    public void TavernIsFreeWithALordAndRefusesASeventhHeroOrNoStep()
    {
        // LiuBei plus five others already make a full team of six.
        StartGame(LiuBei, 1, 2, GuanYu, ZhangFei, 5);
        Run("click OpenJiuGuan");
        // With LiuBei present, opening the tavern leaves the step count at 5.
        Assert.Equal(5, Model.step);
        Tap(View.jiuGuanPeoples.First(p => p.gameObject.activeSelf));
        // A seventh hire is refused with the full-team popup, and the team stays at six.
        Run("click OnZhaoMuButtonDown");
        Assert.Equal(6, Model.playerList.Count);
        Assert.True(Shown("fullTeamShowOBJ"));

        // With no steps left, the hire attempt also brings up the no-step popup.
        Model.step = 0;
        Run("click OnZhaoMuButtonDown");
        Assert.True(Shown("NoStepShowOBJ"));
        Assert.Equal(6, Model.playerList.Count);
    }

    [Fact]
    public void WeaponShopShowsAndEquipsOnlyTheMatchingType()
    {
        StartGame(LiuBei, ZhugeLiang);
        Run("click OpenWuQiDian");
        Assert.Equal(4, Model.step);
        var wuWeapon = View.weaponIcoms[0];
        // Forces weapon 6 into the first slot, so the text and type checks below don't depend on
        // the random stock.
        wuWeapon.whichOne = 6;
        Tap(wuWeapon);
        Assert.StartsWith(Model.weaponDic[6].Name, View.ShowText.text);
        // The description shows attack 4 and its maximum level value 8 in rich-text colour tags.
        Assert.Contains("攻击<color=blue>4</color>(满级<color=blue>8</color>)", View.ShowText.text);

        Model.playerList[1].weaponExp = 250;
        // ZhugeLiang's type doesn't match this weapon, so nothing is equipped (ID -1), weaponExp
        // stays at 250 and no step is spent.
        Drag(wuWeapon, Model.playerList[1]);
        Assert.Equal((-1, 250), (Model.playerList[1].weaponDefine.ID, Model.playerList[1].weaponExp));
        Assert.Equal(4, Model.step);

        var liuBei = Model.playerList[0];
        Drag(wuWeapon, liuBei);
        Assert.Equal(6, liuBei.weaponDefine.ID);
        Assert.IsType<Weapon07>(liuBei.weaponDefine.weapon);
        // Integer division: 420 / 20 + 80 / 20 = 21 + 4 = 25, and the attack sprite name "num25"
        // shows the same number.
        Assert.Equal(420 / 20 + 80 / 20, liuBei.battleAtk);
        Assert.Equal("num25", liuBei.AtkSp.sprite.name);
        // A successful buy hides the icon and spends the step, so 4 becomes 3.
        Assert.False(wuWeapon.gameObject.activeSelf);
        Assert.Equal(3, Model.step);
    }

    [Fact]
    public void ClothShopEquipsByTypeAndRecountsDefence()
    {
        StartGame(ZhugeLiang, LiuBei);
        Run("click OpenFuZhuangDian");
        var cloth = View.clothIcoms[0];
        // Forces cloth 3 into the first slot; its text shows defence 4 and a maximum level value
        // of 8.
        cloth.whichOne = 3;
        Tap(cloth);
        Assert.Contains("防御<color=blue>4</color>(满级<color=blue>8</color>)", View.ShowText.text);
        var wuHero = Model.playerList[1];
        wuHero.clothExp = 250;
        // LiuBei, second in this team, doesn't match the cloth's type: nothing is equipped and
        // clothExp is kept.
        Drag(cloth, wuHero);
        Assert.Equal((-1, 250), (wuHero.clothDefine.ID, wuHero.clothExp));
        var hero = Model.playerList[0];
        Drag(cloth, hero);
        Assert.IsType<Cloth04>(hero.clothDefine.cloth);
        // Integer division: 380 / 10 + 40 / 10 = 38 + 4 = 42 as the new defence maximum.
        Assert.Equal(380 / 10 + 40 / 10, hero.battleDefMax);
        Assert.Equal(3, Model.step);
    }

    [Fact]
    public void HorseMarketShowsTheRateAndPutsAnyHorseOnAnyHero()
    {
        StartGame(ZhugeLiang);
        Run("click OpenMaChang");
        var horse = View.horseIcon.First(h => h.gameObject.activeSelf);
        horse.whichOne = 14;
        // A rate of 3 adds the "极品" prefix to the horse's name in the description.
        horse.rate = 3;
        Tap(horse);
        Assert.StartsWith("极品" + Model.horseDic[14].Name, View.ShowText.text);
        var hero = Model.playerList[0];
        // Any hero type accepts a horse; it shows the hero's horse panel and applies the horse's
        // tail sprite.
        Drag(horse, hero);
        Assert.True(hero.HorsePanel.activeSelf);
        Assert.IsType<Horse12>(hero.horseDefine.horse);
        Assert.Equal("horseTail9", hero.HorseTailSp.sprite.name);
        Assert.Equal(3, hero.horseRate);
        hero.IntoBattle();
        // After IntoBattle, dodge is 10 + 10 + 3 * 2 = 26, so each rate point adds two.
        Assert.Equal(10 + 10 + 3 * 2, hero.dodge);
    }

    [Fact]
    public void ItemShopRefusesAHealOnAFullHeroForFree()
    {
        StartGame(LiuBei);
        Run("click OpenDaoJuDian");
        var item = View.itemIcons[0];
        item.whichOne = 0;
        Tap(item);
        // Item 0's description is the whole text, checked exactly.
        Assert.Equal("小金疮药，可恢复5点防御！", View.ShowText.text);
        var hero = Model.playerList[0];
        // The hero is at full defence, so the heal is refused with the no-need popup: the item
        // stays and the step count stays at 4.
        Drag(item, hero);
        Assert.True(Shown("NoNeedShowOBJ"));
        Assert.True(item.gameObject.activeSelf);
        Assert.Equal(4, Model.step);

        // Losing 7 defence and healing 5 leaves the hero 2 below the maximum; this time the item
        // is used and a step is spent.
        hero.Hurt(7);
        Drag(item, hero);
        Assert.Equal(hero.battleDefMax - 2, hero.battleDef);
        Assert.False(item.gameObject.activeSelf);
        Assert.Equal(3, Model.step);
    }

    [Fact]
    public void RefreshSpendsAStepBackClosesAndNoStepIsRefused()
    {
        StartGame();
        // Opening the weapon shop and refreshing its stock each cost a step: 5, then 4, then 3.
        Run("click OpenWuQiDian", "click OnReflashButtonDown");
        Assert.Equal(3, Model.step);
        // Back returns to the normal state, hides the shop and shows the bottom panel again.
        Run("click OnBackButtonDown");
        Assert.Equal("普通状态", Model.gameState);
        Assert.False(View.wuQiDianPanel.activeSelf);
        Assert.True(View.dowmPanel.activeSelf);

        Model.step = 0;
        // With zero steps the shop doesn't open; only the no-step popup appears and the state
        // stays normal.
        Run("click OpenDaoJuDian");
        Assert.True(Shown("NoStepShowOBJ"));
        Assert.Equal("普通状态", Model.gameState);
        Assert.False(View.daoJuDianPanel.activeSelf);
    }

    [Fact]
    public void TappingTwoHeroesSwapsThem()
    {
        StartGame(LiuBei, GuanYu, ZhangFei);
        var first = Model.playerList[0];
        var third = Model.playerList[2];
        var firstPlace = first.transform.position;
        // The first tap only selects the hero and shows the selection line; the second tap
        // performs the swap.
        Tap(first);
        Assert.True(View.choseLine.gameObject.activeSelf);
        Tap(third);
        // The first and third heroes trade list slots and screen positions and update placeInList,
        // while the middle hero stays where it is.
        Assert.Equal(new[] { third, Model.playerList[1], first }, Model.playerList);
        Assert.Equal(firstPlace, third.transform.position);
        Assert.Equal((0, 2), (third.placeInList, first.placeInList));
        Assert.False(View.choseLine.gameObject.activeSelf);
    }

    [Fact]
    public void PropertyPanelsShowEachHeroAndHide()
    {
        StartGame(LiuBei, ZhugeLiang);
        // Creates one property panel per hero, in team order.
        Run("click OnShowPropotyButtonDown");
        Assert.Equal(2, Model.propotyShowPanels.Count);
        Assert.StartsWith("诸葛亮<文>", Model.propotyShowPanels[1].GetComponentInChildren<UnityEngine.UI.Text>().text);
        var panels = Model.propotyShowPanels.ToList();
        // A second click removes the panels. The short wait lets Unity's deferred Destroy finish,
        // after which Unity's overloaded bool makes each panel false.
        Run("click OnShowPropotyButtonDown", "wait 0.1");
        Assert.All(panels, p => Assert.False(p));
        Assert.Empty(Model.propotyShowPanels);
    }

    [Fact]
    public void NextDaySavesAndABattleWithNoHeroWarnsOrEndsTheRun()
    {
        StartGame();
        // The next-day panel saves the run, which sets the Load pref to 1.
        Run("click OpenNextDayPanel");
        Assert.Equal(1, PlayerPrefs.GetInt("Load"));
        // With no heroes and steps left, PrepareBattle shows NoplayerWarn and closes the next-day
        // panel but doesn't end the run.
        Run("click PrepareBattle");
        Assert.NotNull(GameObject.Find("NoplayerWarn(Clone)"));
        Assert.False(View.NextDayPanel.activeSelf);
        Assert.False(View.losePanel.activeSelf);
        // With step set to 1, the same click shows the lose panel instead.
        Model.step = 1;
        Run("click PrepareBattle");
        Assert.True(View.losePanel.activeSelf);
    }

    [Fact]
    public void AWonBattleDropsLootCommitsExpAndStartsTheNextYear()
    {
        StartGame(LiuBei, 1, 2, GuanYu, ZhangFei, 5);
        // Three seconds is enough for the battle state and the first enemies to appear.
        Run("click OpenNextDayPanel", "click PrepareBattle", "wait 3");
        Assert.Equal("战斗状态", Model.gameState);
        // The year's stage row gives Num enemies, plus one more whose ID falls in 638 to 642.
        Assert.Equal(Model.GetWei(0).Num + 1, Model.enemyList.Count);
        Assert.Contains(Model.enemyList.Last().characterDefine.ID, Enumerable.Range(638, 5));
        // Waits at most 100 seconds for the battle to finish and the year to move on.
        for (int i = 0; i < 100 && Model.whichYear == 1; i++) Run("wait 1");
        Assert.Equal(0, Engine.ErrorCount);
        Assert.Equal(2, Model.whichYear);
        // The new year sets the step count to 6, and the step sprite shows it.
        Assert.Equal(6, Model.step);
        Assert.Equal("num6", View.StepText.sprite.name);
        Assert.Empty(Model.enemyList);
        Assert.Equal(6, Model.playerList.Count);
        Assert.True(Model.playerList.Sum(p => p.exp) > 0);
        Assert.True(Model.hasKill >= 3);

        // A win leaves exactly one loot object. If it is an item, it is forced to item 9 so the
        // drag has a known outcome; using it spends one of the six steps.
        var loot = Model.winAddOBJ.Single().GetComponent<Icon>();
        if (loot is ItemIcon item) item.whichOne = 9;
        Drag(loot, Model.playerList[0]);
        Assert.False(loot.gameObject.activeSelf);
        Assert.Equal(5, Model.step);
    }

    [Fact]
    public void ALostBattleShowsTheLosePanel()
    {
        StartGame(39);
        Model.whichYear = 30;
        Run("click PrepareBattle");
        // A lone hero 39 at year 30 is expected to lose; the loop waits up to 100 seconds for the
        // lose panel.
        for (int i = 0; i < 100 && !View.losePanel.activeSelf; i++) Run("wait 1");
        Assert.True(View.losePanel.activeSelf);
        Assert.Empty(Model.playerList);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Theory]
    [InlineData(40, "BOSS张角", typeof(BOSS02EQUIP), "bossHead1")]
    [InlineData(60, "BOSS吕布", typeof(BOSS01EQUIP), "bossHead0")]
    public void BossYearsBringSixBosses(int year, string name, System.Type equip, string head)
    {
        StartGame(LiuBei, GuanYu);
        Model.whichYear = year;
        // Eight seconds is enough for the boss intro view to appear.
        Run("click PrepareBattle", "wait 8");
        Assert.True(View.bossView.gameObject.activeSelf);
        Assert.Equal(head, View.bossView.BOSSHeadIMG.sprite.name);
        // The intro lists the recruited heroes by name and hides the slots after the second.
        Assert.Equal("关羽", View.bossView.playerNames[1].text);
        Assert.False(View.bossView.playerNames[2].gameObject.activeSelf);
        // A boss year brings six enemies, each carrying exactly one equip of the given type and
        // attack 60.
        Assert.Equal(6, Model.enemyList.Count);
        Assert.All(Model.enemyList, e => Assert.IsType(equip, e.enemyEquips.Single()));
        Assert.All(Model.enemyList, e => Assert.Equal(60, e.battleAtk));
        Assert.Equal(6, View.nameMon.Cast<Transform>().Count(t => t.GetComponent<UnityEngine.UI.Text>().text == name));
        // The intro closes on its own about four seconds later.
        Run("wait 4");
        Assert.False(View.bossView.gameObject.activeSelf);

        // Sets every boss to attack 0 and defence 1 so the heroes win within the 300-second cap.
        foreach (var boss in Model.enemyList) (boss.battleAtk, boss.battleDef) = (0, 1);
        for (int i = 0; i < 300 && Model.whichYear == year; i++) Run("wait 1");
        Assert.Equal((year + 1, 0), (Model.whichYear, Engine.ErrorCount));
        // Both boss years advance the year without errors, but only winning year 60 also opens the
        // lose panel.
        Assert.Equal(year == 60, View.losePanel.activeSelf);
    }

    [Fact]
    public void LosePanelReportsClearsTheSaveAndKeepsTheBest()
    {
        StartGame(LiuBei);
        PlayerPrefs.SetFloat("HardLevel", 1.2f);
        Model.whichYear = 12;
        Model.hasKill = 30;
        Run("click OpenNextDayPanel", "click ShowLosePanel");
        // The report counts whichYear minus one: year 12 gives 11 years.
        Assert.Equal("蜀国历时11年,共击败30个敌人。", View.LiShiText.text);
        Assert.Equal("评分:<color=blue>哎！还是稍微短了点！</color>", View.PingJiaText.text);
        // Showing the lose panel clears the save flag and stores 11 and 30 as the best year and
        // kill count.
        Assert.Equal((0, 11, 30), (PlayerPrefs.GetInt("Load"), PlayerPrefs.GetInt("MaxYear"), PlayerPrefs.GetInt("MaxKill")));

        // With the save cleared, reloading the scene starts with an empty team.
        Engine.Reset();
        Load(3);
        Run("wait 2");
        Assert.Empty(Model.playerList);
        Model.whichYear = 5;
        // Year 5 reports fewer years than the stored best, so MaxYear keeps 11.
        Run("click ShowLosePanel");
        Assert.Equal(11, PlayerPrefs.GetInt("MaxYear"));
    }

    [Fact]
    public void ExitLeavesForTheSplashAndReplayRestarts()
    {
        StartGame(LiuBei);
        // Exit with save moves to scene 2 after about a second and leaves the save flag at 1.
        Run("click EixtWithSave", "wait 1.1");
        Assert.Equal(2, Engine.LoadedScene);
        Assert.Equal(1, PlayerPrefs.GetInt("Load"));
        Load(3);
        Run("wait 1.5");
        Assert.Equal("刘备", Model.playerList.Single().characterDefine.Name);
        // Replay reloads scene 3 within 0.5 s, and waiting 0.6 s more causes no further scene
        // change.
        Run("click ReplayerButton", "wait 0.5");
        Assert.Equal(3, Engine.LoadedScene);
        Run("wait 0.6");
        Assert.Equal(3, Engine.LoadedScene);
        Run("click EixtGameButton", "wait 1.1");
        Assert.Equal(2, Engine.LoadedScene);
    }

    [Fact]
    public void SpeedButtonScalesTimeAndBack()
    {
        StartGame();
        // Each click toggles between 1.65 and normal speed, and the button image changes to match.
        Run("click AddSpeedButtonDown");
        Assert.Equal(1.65f, Time.timeScale);
        Assert.Equal("openClose1", View.addSpeddButtonImg.sprite.name);
        Run("click AddSpeedButtonDown");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RewardGivesFiveStepsOrCloses()
    {
        StartGame();
        Run("click LoadReward");
        Assert.True(View.reward.activeSelf);
        // GiveReward adds five steps to the starting five and closes the panel.
        Run("click GiveReward");
        Assert.Equal(10, Model.step);
        Assert.False(View.reward.activeSelf);
        // FailReward and HideReward only close the panel; the step count stays at 10.
        Run("click LoadReward", "click FailReward");
        Assert.False(View.reward.activeSelf);
        Run("click LoadReward", "click HideReward");
        Assert.Equal(10, Model.step);
        Assert.False(View.reward.activeSelf);
    }

    [Fact]
    public void RedEnvelopeCountsDownDropsLootAndCloses()
    {
        StartGame();
        View.hongbao.SetActive(true);
        // After 1.5 s the countdown shows 2, and a click at that point drops no loot.
        Run("wait 1.5");
        var count = View.hongbao.GetComponent<HongBao>().countText;
        Assert.Equal("2", count.text);
        Run("click OnButtonDown");
        Assert.Empty(Model.winAddOBJ);
        // Once the countdown has run out its text is empty, and the click drops exactly one loot
        // object.
        Run("wait 2.6", "click OnButtonDown");
        Assert.Equal("", count.text);
        Assert.Single(Model.winAddOBJ);
        // The envelope then hides itself within 2.9 s.
        Run("wait 2.9");
        Assert.False(View.hongbao.activeSelf);
    }

    [Fact]
    public void NotificationShowsItsTextAndRemovePlayerDismissesAHero()
    {
        StartGame(LiuBei, GuanYu, ZhangFei);
        // The text after the command name becomes the notification's text.
        Run("click CallNotification2 招募成功");
        Assert.Equal("招募成功", Game.notificationParent.GetComponentInChildren<UnityEngine.UI.Text>().text);
        var guanYu = Model.playerList[1];
        // Removes and destroys the hero at index 1; the heroes after it move up and renumber
        // placeInList, and its ID leaves myCharacter.
        Run("click RemovePlayer 1");
        Assert.False(guanYu);
        Assert.Equal(new[] { "刘备", "张飞" }, Model.playerList.Select(p => p.characterDefine.Name));
        Assert.Equal(1, Model.playerList[1].placeInList);
        Assert.DoesNotContain(GuanYu, Model.myCharacter);
    }
}
