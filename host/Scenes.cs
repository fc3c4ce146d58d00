// The scenes of the game as the engine would load them, built in code with blank placeholder art
// (a sprite is only a name), and the prefabs that the scripts load from Resources.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code when the engine loads that scene, and registers the prefabs
/// the scripts load by path. Register has to run before the first scene load, as Main does.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One constant serves as both the name registered for scene 3 and the splash's follow-on
    /// scene, so the two cannot drift apart.
    /// </summary>
    public const string GameScene = "Game";

    public static void Register()
    {
        // Scene 0 is the one Main loads first, and it holds only the GameOPen script.
        Engine.RegisterScene(0, "Start", () => Obj("GameOPen").AddComponent<GameOPen>());
        Engine.RegisterScene(2, "Splash", Splash);
        Engine.RegisterScene(3, GameScene, Game);
        Engine.RegisterScene(4, "PrivacyAgreement", Privacy);
        Engine.RegisterScene(6, "LaunchPrompt", LaunchPrompt);
        // Scenes 7 and 8 are registered with builders that create nothing.
        Engine.RegisterScene(7, "PrivacyText", () => { });
        Engine.RegisterScene(8, "Later", () => { });
        // The boss prefabs are full fighters carrying an Enemy component, built the same way as
        // the View's enemy template.
        Engine.RegisterResource("BOSS/BOSS01", () => Fighter<Enemy>("BOSS01"));
        Engine.RegisterResource("BOSS/BOSS02", () => Fighter<Enemy>("BOSS02"));
        // Each path gets a plain art object named after its last segment: "BOSS/Wing" gives an
        // object "Wing" showing sprite "Wing". The foreach variable is fresh on each pass, so each
        // lambda keeps its own path.
        foreach (var path in new[] { "BOSS/BOSSWarm", "BOSS/BOSS01SHOW", "BOSS/BOSS02SHOW", "BOSS/Wing", "Dragon", "ReBackShow" })
            Engine.RegisterResource(path, () => Art(path.Split('/').Last()));
    }

    /// <summary>
    /// The parent is set before the position, and the position is written as a world position with
    /// z always 0. The active flag is applied last here, so any component that With adds afterwards
    /// goes onto an object that is already inactive when active is false.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0f);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the added component; callers reach the object through its gameObject.
    /// </summary>
    static T With<T>(string name, Transform parent = null, float x = 0f, float y = 0f, bool active = true) where T : Component, new() =>
        Obj(name, parent, x, y, active).AddComponent<T>();

    /// <summary>An object showing one blank sprite of its own name.</summary>
    static GameObject Art(string name, Transform parent = null)
    {
        // The sprite carries the object's own name, which is what the show command prints in
        // brackets.
        var sr = With<SpriteRenderer>(name, parent);
        sr.sprite = new Sprite(name);
        return sr.gameObject;
    }

    /// <summary>
    /// The sprites are named prefix0 up to prefix(count-1). For example, Sprites("num", 61) gives
    /// num0 to num60.
    /// </summary>
    static Sprite[] Sprites(string prefix, int count) => Enumerable.Range(0, count).Select(i => new Sprite(prefix + i)).ToArray();

    /// <summary>
    /// The BoxCollider2D of width by height is added first, then the component T, on the same
    /// object.
    /// </summary>
    static T Tappable<T>(GameObject go, float width, float height) where T : Component, new()
    {
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return go.AddComponent<T>();
    }

    static void Camera()
    {
        // At z -10 the camera sits behind the z 0 plane on which Obj places every object.
        var cam = With<Camera>("Main Camera");
        cam.transform.position = new Vector3(0f, 0f, -10f);
    }

    /// <summary>
    /// The object name is what the click command matches, along with being active and having a
    /// UIButton.
    /// </summary>
    static UIButton Button(string name, Transform parent, bool active = true) => With<UIButton>(name, parent, 0f, 0f, active);

    static void Splash()
    {
        Camera();
        var splash = With<SimpleSplashScreen>("SimpleSplashScreen");
        splash.m_afterSplashScene = GameScene;
        // The splash's follow-on scene is GameScene, which EndState loads once the splash ends.
        splash.skip = true;
        // The texture screen is created as a child of the splash object.
        var screen = With<TextureScreenInfo>("SplashTexture", splash.transform);
        screen.m_texture = new Texture("splash");
        screen.m_scaleMode = ScaleMode.ScaleToFit;
    }

    static void Privacy()
    {
        var panel = With<PrivacyAgreementPanel>("PrivacyAgreementPanel");
        // The three buttons are wired into the panel's fields under the same names, so "click
        // btn_Tongyi" fires that button's onClick delegates.
        panel.btn_Tongyi = Button("btn_Tongyi", panel.transform);
        panel.btn_Jujue = Button("btn_Jujue", panel.transform);
        panel.btn_Open = Button("btn_Open", panel.transform);
    }

    static void LaunchPrompt()
    {
        var prompt = With<LaunchPrompt>("LaunchPrompt");
        prompt.btn_Tongyi = Button("btn_Tongyi", prompt.transform);
        prompt.btn_Zanbu = Button("btn_Zanbu", prompt.transform);
        // This button starts inactive and goes into no field. Click skips inactive objects, so a
        // click on this name falls through to the public-method lookup.
        Button("btn_Jujue", prompt.transform, false);
        prompt.title = With<UILabel>("title", prompt.transform);
    }

    /// <summary>A hero or enemy: body, gear and digit sprites, a horse panel, a shield mount and a collider.</summary>
    static GameObject Fighter<T>(string name) where T : Character, new()
    {
        // Every part is created at the origin under the fighter, and the fighter gets a 2.5 by 3
        // box.
        var go = Obj(name);
        var c = Tappable<T>(go, 2.5f, 3f);
        c.BodySp = Art("Body", go.transform).GetComponent<SpriteRenderer>();
        c.WeaponSp = Art("Weapon", go.transform).GetComponent<SpriteRenderer>();
        c.ClothSp = Art("Cloth", go.transform).GetComponent<SpriteRenderer>();
        c.AtkSp = Art("Atk", go.transform).GetComponent<SpriteRenderer>();
        c.DefSp = Art("Def", go.transform).GetComponent<SpriteRenderer>();
        // The horse panel starts inactive, so the horse and tail sprites under it stay hidden
        // while the panel is off.
        c.HorsePanel = Obj("HorsePanel", go.transform, 0f, 0f, false);
        c.HorseSp = Art("Horse", c.HorsePanel.transform).GetComponent<SpriteRenderer>();
        c.HorseTailSp = Art("HorseTail", c.HorsePanel.transform).GetComponent<SpriteRenderer>();
        c.shieldMon = Obj("ShieldMon", go.transform).transform;
        return go;
    }

    /// <summary>
    /// Art creates the object at the origin, and it is then moved to x, y and given a 1.5 square
    /// box.
    /// </summary>
    static T Icon<T>(string name, Transform parent, float x = 0f, float y = 0f) where T : Component, new()
    {
        var go = Art(name, parent);
        go.transform.position = new Vector3(x, y, 0f);
        return Tappable<T>(go, 1.5f, 1.5f);
    }

    /// <summary>
    /// Five icons named name0 to name4 sit at y 2.5, with x = -6 + 3i giving -6, -3, 0, 3, 6.
    /// </summary>
    static T[] Row<T>(string name, Transform parent) where T : Component, new() =>
        Enumerable.Range(0, 5).Select(i => Icon<T>(name + i, parent, -6f + 3f * i, 2.5f)).ToArray();

    /// <summary>
    /// The "num" field is set by reflection, so T must declare a public field named num that takes
    /// a SpriteRenderer, as HealNum and HurtNum do.
    /// </summary>
    static GameObject Popup<T>(string name) where T : Component, new()
    {
        var go = Obj(name);
        var num = Art("Num", go.transform).GetComponent<SpriteRenderer>();
        // AddComponent runs inside the SetValue call, so the field is filled on the very component
        // just added.
        typeof(T).GetField("num").SetValue(go.AddComponent<T>(), num);
        return Engine.Asset(go);
    }

    static Text Label(string name, Transform parent, bool active = true) => With<Text>(name, parent, 0f, 0f, active);
    static Image Picture(string name, Transform parent) => With<Image>(name, parent);

    static void Game()
    {
        Camera();
        var canvas = Obj("Canvas").transform;
        var sound = With<SoundManager>("SoundManager");
        sound.BGMAS = With<AudioSource>("BGM", sound.transform);
        sound.normalAS = With<AudioSource>("Sound", sound.transform);
        // The twelve clips are named sound0 to sound11.
        sound.clips = Enumerable.Range(0, 12).Select(i => new AudioClip("sound" + i)).ToArray();

        var notification = With<Notification>("Notification");
        var style = Picture("NotificationStyle", null);
        Label("Text", style.transform);
        var styleAsset = Engine.Asset(style.gameObject);
        // One style asset fills both slots.
        notification.style = new[] { styleAsset, styleAsset };
        notification.sound = new[] { new AudioClip("notice") };
        notification.colors = new[] { Color.white };

        // Model and View are created as children of the GameManager object, with Model added
        // before View.
        var manager = With<GameManager>("GameManager");
        manager.icons = new[] { new Sprite("noticeIcon") };
        manager.notificationParent = Obj("Notifications", canvas);
        With<Model>("Model", manager.transform);
        var view = With<View>("View", manager.transform);

        // The 61 number sprites are num0 to num60. YearText and StepText below are picked from
        // this array by index.
        view.numSprites = Sprites("num", 61);
        view.openClose = Sprites("openClose", 2);
        view.typeSexSprites = Sprites("typeSex", 4);
        view.womanSprite = new Sprite("woman");
        view.weapenSprites = Sprites("weapon", 26);
        view.weapenIconSprites = Sprites("weaponIcon", 26).ToList();
        view.clothSprites = Sprites("cloth", 15);
        view.clothIconSprites = Sprites("clothIcon", 15).ToList();
        view.horseSprites = Sprites("horse", 15);
        view.horseIconSprites = Sprites("horseIcon", 15).ToList();
        view.horseTailSprites = Sprites("horseTail", 10);
        view.itemSprites = Sprites("item", 12);

        // The player and enemy fighters are handed to Engine.Asset and kept as the View's
        // templates.
        view.playerBase = Engine.Asset(Fighter<Player>("Player"));
        view.enemyBase = Engine.Asset(Fighter<Enemy>("Enemy"));
        var nameText = Label("NameText", null);
        nameText.gameObject.AddComponent<CharacterName>();
        view.characterNameText = Engine.Asset(nameText.gameObject);
        var panel = With<PropotyShowPanel>("PropotyShowPanel");
        Label("Text", panel.transform);
        view.propotyShowPanel = Engine.Asset(panel.gameObject);
        // The four templates are stored in the order item, weapon, cloth, horse.
        view.winAddIcons = new[]
        {
            Engine.Asset(Icon<ItemIcon>("ItemIcon", null).gameObject), Engine.Asset(Icon<WeaponIcom>("WeaponIcon", null).gameObject),
            Engine.Asset(Icon<ClothIcon>("ClothIcon", null).gameObject), Engine.Asset(Icon<HorseIcon>("HorseIcon", null).gameObject),
        };
        view.healNum = Popup<HealNum>("HealNum");
        view.hurtNum = Popup<HurtNum>("HurtNum");
        view.teleport = Engine.Asset(Art("Teleport"));
        view.killNum = Engine.Asset(Art("KillNum"));
        view.DodgeNum = Engine.Asset(Art("DodgeNum"));
        view.BAOJiNum = Engine.Asset(Art("BAOJiNum"));
        view.Ghost = Engine.Asset(Art("Ghost"));
        view.shield = Engine.Asset(Art("Shield"));
        view.buff = Engine.Asset(Art("Buff"));
        view.neff = Engine.Asset(Art("Neff"));
        view.meleeAttack = Engine.Asset(Art("MeleeAttack"));
        view.rangedAttack = Engine.Asset(Art("RangedAttack"));
        view.magicAttack = Engine.Asset(Art("MagicAttack"));
        view.fireSkill = Engine.Asset(Art("FireSkill"));
        view.ZhaoHuan = Engine.Asset(Art("ZhaoHuan"));
        view.ShowStartBattle = Engine.Asset(Art("ShowStartBattle"));
        view.ShowWinBattle = Engine.Asset(Art("ShowWinBattle"));
        view.NoStepShowOBJ = Engine.Asset(Label("NoStepShowOBJ", null).gameObject);
        view.NoNeedShowOBJ = Engine.Asset(Label("NoNeedShowOBJ", null).gameObject);
        view.FullHpShowOBJ = Engine.Asset(Label("FullHpShowOBJ", null).gameObject);
        view.FullShuXingOBJ = Engine.Asset(Label("FullShuXingOBJ", null).gameObject);
        view.WuXiaoOBJ = Engine.Asset(Label("WuXiaoOBJ", null).gameObject);
        view.fullTeamShowOBJ = Engine.Asset(Label("fullTeamShowOBJ", null).gameObject);
        view.NoplayerWarn = Engine.Asset(Label("NoplayerWarn", null).gameObject);

        // The fighter holders sit at the scene root rather than under the canvas.
        view.playerHolder = Obj("Players").transform;
        view.enemyHolder = Obj("Enemies").transform;
        view.canvas = canvas;
        view.nameMon = Obj("Names", canvas).transform;
        // The choose line starts hidden.
        view.choseLine = Obj("ChoseLine", null, 0f, 0f, false).transform;

        // A black full cover on the canvas, active from the start.
        var cover = Picture("BGShow", canvas);
        cover.color = Color.black;
        view.BGSHow = cover.gameObject;
        view.upPanel = Obj("UpPanel", canvas);
        view.YearText = Picture("YearText", view.upPanel.transform);
        view.StepText = Picture("StepText", view.upPanel.transform);
        // Index 1 and index 5 match Model's starting whichYear of 1 and step of 5.
        view.YearText.sprite = view.numSprites[1];
        view.StepText.sprite = view.numSprites[5];
        view.addSpeddButtonImg = Picture("AddSpeedButton", view.upPanel.transform);
        view.DownUImon = Obj("DownUI", canvas);
        view.dowmPanel = Obj("DownPanel", view.DownUImon.transform);
        // The back button starts hidden, while the DownUI and DownPanel above it stay active.
        view.backButton = Obj("BackButton", view.DownUImon.transform, 0f, 0f, false);
        view.openPanel = Obj("OpenPanel", canvas);
        view.ShowText = Label("ShowText", canvas);
        // The next-day, config, map, lose, reward, hongbao, tavern-buy and boss panels all start
        // inactive.
        view.NextDayPanel = Obj("NextDayPanel", canvas, 0f, 0f, false);
        view.ComfigPanel = Obj("ComfigPanel", canvas, 0f, 0f, false);
        // The BGM image is slot 0 and the sound image is slot 1.
        view.soundImg = new[] { Picture("BGMImg", view.ComfigPanel.transform), Picture("SoundImg", view.ComfigPanel.transform) };
        view.MapPanel = Obj("MapPanel", canvas, 0f, 0f, false);
        view.losePanel = Obj("LosePanel", canvas, 0f, 0f, false);
        view.LiShiText = Label("LiShiText", view.losePanel.transform);
        view.PingJiaText = Label("PingJiaText", view.losePanel.transform);
        view.reward = Obj("Reward", canvas, 0f, 0f, false);
        var hongbao = With<HongBao>("HongBao", canvas, 0f, 0f, false);
        hongbao.countText = Label("CountText", hongbao.transform);
        view.hongbao = hongbao.gameObject;
        view.shenqitishi = Obj("ShenQiTiShi", canvas);
        view.jiuguanBuyPanel = Obj("JiuGuanBuyPanel", canvas, 0f, 0f, false);
        view.jiuguanName = Label("JiuGuanName", view.jiuguanBuyPanel.transform);
        view.jiuguanAtk = Picture("JiuGuanAtk", view.jiuguanBuyPanel.transform);
        view.jiuguanDef = Picture("JiuGuanDef", view.jiuguanBuyPanel.transform);
        view.jiuguanSex = Picture("JiuGuanSex", view.jiuguanBuyPanel.transform);
        view.jiuguanType = Picture("JiuGuanType", view.jiuguanBuyPanel.transform);
        view.bossView = With<BossView>("BossView", canvas, 0f, 0f, false);
        view.bossView.BOSSHeadIMG = Picture("BOSSHead", view.bossView.transform);
        view.bossView.BOSSNameIMG = Picture("BOSSName", view.bossView.transform);
        view.bossView.bossheadSp = Sprites("bossHead", 2);
        view.bossView.bossnameSp = Sprites("bossName", 2);
        // Six name labels, PlayerName0 to PlayerName5, are created beside the two head sprites and
        // two name sprites.
        view.bossView.playerNames = Enumerable.Range(0, 6).Select(i => Label("PlayerName" + i, view.bossView.transform)).ToArray();

        // The five shop panels sit at the scene root, start inactive, and each holds one Row of
        // five icons.
        view.jiuGuanPanel = Obj("JiuGuanPanel", null, 0f, 0f, false);
        view.jiuGuanPeoples = Row<JiuGuanPeople>("JiuGuanPeople", view.jiuGuanPanel.transform);
        view.wuQiDianPanel = Obj("WuQiDianPanel", null, 0f, 0f, false);
        view.weaponIcoms = Row<WeaponIcom>("WeaponIcon", view.wuQiDianPanel.transform);
        view.fuZhuangDianPanel = Obj("FuZhuangDianPanel", null, 0f, 0f, false);
        view.clothIcoms = Row<ClothIcon>("ClothIcon", view.fuZhuangDianPanel.transform);
        view.maChangPanel = Obj("MaChangPanel", null, 0f, 0f, false);
        view.horseIcon = Row<HorseIcon>("HorseIcon", view.maChangPanel.transform);
        view.daoJuDianPanel = Obj("DaoJuDianPanel", null, 0f, 0f, false);
        view.itemIcons = Row<ItemIcon>("ItemIcon", view.daoJuDianPanel.transform);
    }
}
