/*
 * Holds references to sprites, prefabs, parent transforms, panels, shop icons and UI elements,
 * most of them public fields that Unity serializes and this class never changes. Its one piece of
 * logic is Awake, which builds panelDic, mapping five state-name strings to the five shop panels.
 * Because panelDic is built at run time rather than stored with the scene, it is only usable once
 * this component has awoken.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references for GameManager: sprites, prefabs, panels, texts and shop icons.
/// </summary>
public class View : MonoBehaviour
{
    // Sprites
    public Sprite[] numSprites;//数字 0..60
    public Sprite[] openClose;
    public Sprite[] typeSexSprites;//男 女 文 武
    public Sprite womanSprite;
    public Sprite[] weapenSprites;
    public List<Sprite> weapenIconSprites;
    public Sprite[] clothSprites;
    public List<Sprite> clothIconSprites;
    public Sprite[] horseSprites;
    public List<Sprite> horseIconSprites;
    public Sprite[] horseTailSprites;
    public Sprite[] itemSprites;

    // Prefabs
    public GameObject playerBase;
    public GameObject enemyBase;
    public GameObject characterNameText;
    public GameObject propotyShowPanel;
    public GameObject[] winAddIcons;//道具 武器 衣服 马
    public GameObject teleport;
    public GameObject healNum;
    public GameObject hurtNum;
    public GameObject killNum;
    public GameObject DodgeNum;
    public GameObject BAOJiNum;
    public GameObject Ghost;
    public GameObject shield;
    public GameObject buff;
    public GameObject neff;
    public GameObject meleeAttack;
    public GameObject rangedAttack;
    public GameObject magicAttack;
    public GameObject fireSkill;
    public GameObject ZhaoHuan;
    public GameObject ShowStartBattle;
    public GameObject ShowWinBattle;
    public GameObject NoStepShowOBJ;
    public GameObject NoNeedShowOBJ;
    public GameObject FullHpShowOBJ;
    public GameObject FullShuXingOBJ;
    public GameObject WuXiaoOBJ;
    public GameObject fullTeamShowOBJ;
    public GameObject NoplayerWarn;

    // Holders
    public Transform playerHolder;
    public Transform enemyHolder;
    public Transform nameMon;
    public Transform canvas;
    public Transform choseLine;

    // Panels
    public GameObject BGSHow;
    public GameObject upPanel;
    public GameObject dowmPanel;
    public GameObject DownUImon;
    public GameObject openPanel;
    public GameObject backButton;
    public GameObject NextDayPanel;
    public GameObject ComfigPanel;
    public GameObject MapPanel;
    public GameObject losePanel;
    public GameObject reward;
    public GameObject hongbao;
    public GameObject shenqitishi;
    public GameObject jiuguanBuyPanel;
    public BossView bossView;

    // Shops
    public GameObject jiuGuanPanel;
    public GameObject wuQiDianPanel;
    public GameObject fuZhuangDianPanel;
    public GameObject daoJuDianPanel;
    public GameObject maChangPanel;
    /// <summary>
    /// Unity does not serialize a Dictionary, so this field is empty in the saved scene. Anything
    /// assigned to it from another script before Awake is lost, because Awake replaces it with a
    /// new dictionary.
    /// </summary>
    public Dictionary<string, GameObject> panelDic;
    public JiuGuanPeople[] jiuGuanPeoples;
    public WeaponIcom[] weaponIcoms;
    public ClothIcon[] clothIcoms;
    public HorseIcon[] horseIcon;
    public ItemIcon[] itemIcons;

    // UI
    public Text ShowText;
    public Text LiShiText;
    public Text PingJiaText;
    public Text jiuguanName;
    public Image jiuguanAtk;
    public Image jiuguanDef;
    public Image jiuguanSex;
    public Image jiuguanType;
    public Image StepText;
    public Image YearText;
    public Image[] soundImg;//音乐 音效
    public Image addSpeddButtonImg;

    /// <summary>
    /// A panel field left empty in the Inspector still gets its key, with a null value, because Add
    /// accepts null values. Only a repeated key would throw, and the five keys here are distinct.
    /// </summary>
    void Awake()
    {
        // Each shop state owns its panel.
        panelDic = new Dictionary<string, GameObject>();
        // Lookups must use these exact strings: the indexer throws KeyNotFoundException for any
        // other key, while TryGetValue returns false.
        panelDic.Add("酒馆状态", jiuGuanPanel);
        panelDic.Add("武器店状态", wuQiDianPanel);
        panelDic.Add("服装店状态", fuZhuangDianPanel);
        panelDic.Add("道具店状态", daoJuDianPanel);
        panelDic.Add("马场状态", maChangPanel);
    }
}
