/*
 * Runs one game as a MonoBehaviour singleton that drives a Model (roster lists, steps, year and a
 * game-state string) and a View (sprites, panels and prefabs). Between battles the player spends
 * steps in four shops and a tavern; each one rolls random stock, and dragged icons are applied to
 * the hero under the cursor. A battle is a chain of coroutines: PrepareBattle, CallingForEnemy,
 * StartEquipment and ChoseStart, then alternating PlayerBeforeAttack and EnemyAttack turns. Each
 * turn starts the next one through ChoseBattle until ChickWin or ChickLose ends the fight.
 * Equipment hooks return a pause flag and an effect type, which ShowBuff and ShowEnemyBuff turn
 * into visuals; settings and the save go through PlayerPrefs and model.SaveData/LoadData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake without checking for an existing value, so if two GameManagers exist the
    /// later one to wake wins. This class reads it in JudgeCrit and EnemyAttack to reach view
    /// prefabs.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// Only icons[0] is read in this class, as the icon for CallNotification2.
    /// </summary>
    public Sprite [] icons;

    /// <summary>
    /// model holds the roster and enemy lists, steps, year, kills and the state string compared
    /// throughout; view holds every sprite array, panel and prefab. Awake fills either one from
    /// child components when the Inspector leaves it empty.
    /// </summary>
    public Model model;
    public View view;
    /// <summary>
    /// Set to 1 by AddPlayer whenever a recruit of type Wen joins, and nothing in this class sets
    /// it back to 0. WuqiAdds and YifuAdds read it to swap a high-tier drop of the other type for a
    /// fixed id.
    /// </summary>
    public int wenwu = 0;

    /// <summary>
    /// Parent object passed to Notification.Instance.New in CallNotification2.
    /// </summary>
    public GameObject notificationParent;

    /// <summary>
    /// Falls back to child components only when the Inspector fields are empty. Start and every
    /// handler dereference model and view, so one of the two sources must provide each of them.
    /// </summary>
    private void Awake()
    {
        instance = this;
        if (model == null)
            model = GetComponentInChildren<Model>();

        if (view == null)
            view = GetComponentInChildren<View>();
    }   

    /// <summary>
    /// Sets up the opening fade and the two audio switches from PlayerPrefs, then tries to resume a
    /// saved run.
    /// </summary>
    void Start()
    {
        // Fades the full-screen cover image from its current color to transparent over one second,
        // then disables it so it stops drawing over the UI. The exit buttons reuse the same image
        // and fade it to black.
        view.BGSHow.GetComponent<Image>().DOColor(Color.clear, 1.0f).SetEase(Ease.Linear).OnComplete(() =>
        {
            view.BGSHow.SetActive(false);
        });
        // Music setting: any stored nonzero value is rewritten as exactly 1, so SetBGM, which
        // tests for 1, later sees a clean 0/1 flag. A missing key counts as on and is written
        // here. soundImg[0] is the music switch icon, with openClose[1] shown for on and
        // openClose[0] for off.
        if(PlayerPrefs.HasKey("音乐"))
        {
            if(PlayerPrefs.GetInt("音乐")!=0)
            {
                PlayerPrefs.SetInt("音乐",1);
                SoundManager.instance.BGMAS.Play();
                view.soundImg[0].sprite = view.openClose[1];

            }
            else
            {
                PlayerPrefs.SetInt("音乐",0);
                SoundManager.instance.BGMAS.Stop();
                view.soundImg[0].sprite = view.openClose[0];
            }
            
        }
        else
        {
             PlayerPrefs.SetInt("音乐",1);
             SoundManager.instance.BGMAS.Play();
             view.soundImg[0].sprite = view.openClose[1];
        }
        SoundManager.instance.PlaySound(0);
        // Effect sounds are muted by setting normalAS.volume to 0 rather than stopping the source,
        // and on means volume 0.8. The flag is normalized the same way as the music flag: nonzero
        // becomes 1 and a missing key defaults to on.
        if(PlayerPrefs.HasKey("音效"))
        {
            if(PlayerPrefs.GetInt("音效")!=0)
            {
                PlayerPrefs.SetInt("音效",1);
                SoundManager.instance.normalAS.volume =0.8f;
                view.soundImg[1].sprite = view.openClose[1];

            }
            else
            {
                PlayerPrefs.SetInt("音效",0);
                SoundManager.instance.normalAS.volume = 0.0f;
                view.soundImg[1].sprite = view.openClose[0];
            }
            
        }
        else
        {
             PlayerPrefs.SetInt("音效",1);
             SoundManager.instance.normalAS.volume = 0.8f;
             view.soundImg[1].sprite = view.openClose[1];
        }
        // Runs after both audio settings are applied, so a resumed run begins with them in place.
        LoadGame();
    }

    /// <summary>
    /// Resumes only when the PlayerPrefs key "Load" holds 1; any other value or a missing key
    /// leaves the run fresh with an empty roster. The array from model.LoadData goes to the
    /// LoadPlayer coroutine, which parses it field by field.
    /// </summary>
    public void LoadGame()
    {
        if(PlayerPrefs.HasKey("Load"))
        {
            if(PlayerPrefs.GetInt("Load")==1)
            {
                var loaddata = model.LoadData();
                // An array with fewer than four entries is treated as no save.
                if(loaddata.Length<4)
                {
                    return;
                }
                StartCoroutine(LoadPlayer(loaddata));
            }
        }
    }

    /// <summary>
    /// Shows a notification with style[1], sound[0] and colors[0] from the Notification singleton,
    /// icon icons[0] and white text, under notificationParent.
    /// </summary>
    public void CallNotification2(string noti)
    {
        Notification.Instance.New(Notification.Instance.style[1], Notification.Instance.sound[0], notificationParent, Notification.Instance.colors[0], icons[0], noti, Color.white);
    }

    /// <summary>
    /// Hides the reward panel and grants five extra steps. The step sprite is indexed by the step
    /// value directly, so view.numSprites needs an entry for every reachable count, for example 12
    /// + 5 = 17 right after a year starts at the cap.
    /// </summary>
    public void GiveReward()
    {
        view.reward.SetActive(false);
        model.step = model.step+5;
        view.StepText.sprite = view.numSprites[model.step];
    }
    
    /// <summary>
    /// HideReward and FailReward only hide the reward panel and LoadReward only shows it; none of
    /// them changes steps.
    /// </summary>
    public void HideReward()
    {
        view.reward.SetActive(false);
    }
    public void FailReward()
    {
        view.reward.SetActive(false);
    }
    public void LoadReward()
    {
        view.reward.SetActive(true);
    }

    /// <summary>
    /// Rebuilds a saved run from strings. Layout: [0] year, [1] steps, [2] kills, [3] difficulty
    /// (written back to PlayerPrefs "HardLevel"), [4] hero count, then 12 fields per hero from
    /// index 5. The state stays "战斗状态" and the panels stay hidden until every hero is back, which
    /// makes ChoseCharacter ignore clicks during the load.
    /// </summary>
    public IEnumerator LoadPlayer(string [] loaddata)
    {
        model.gameState = "战斗状态";
        view.dowmPanel.SetActive(false);
        view.upPanel.SetActive(false);
        view.openPanel.SetActive(false);
        // A stored year above 60 is clamped, e.g. 63 loads as 60.
        var cgyear = int.Parse(loaddata[0]);
        if(cgyear>60)
        {
            cgyear = 60;
        }
        model.whichYear = cgyear;
        model.step = int.Parse(loaddata[1]);

        // Year and step index numSprites directly, so the sprite array must cover every stored
        // value.
        view.YearText.sprite = view.numSprites[model.whichYear];
        view.StepText.sprite = view.numSprites[model.step];

        model.hasKill = int.Parse(loaddata[2]);

        // Difficulty lives in PlayerPrefs, not in the model. AddWeiEnemy, AddEnemy, AddBoss,
        // CallingForEnemy and ShowLosePanel all read it back from there.
        PlayerPrefs.SetFloat("HardLevel", float.Parse(loaddata[3]));

        var pcount = int.Parse(loaddata[4]);
        // Hero i uses loaddata[5+12*i] through loaddata[16+12*i], in this order: id, exp,
        // weaponExp, clothExp, horseExp, isCut, isKuiHua, horseRate, weapon id, cloth id, horse
        // id, battleDefLoss. For example, the second hero (i = 1) starts at index 17 and ends at
        // 28.
        for (int i = 0; i < pcount; i++)
        {
            var id = int.Parse(loaddata[5+12*i]);
            // AddPlayer gives the hero its own copy of the dictionary entry, so the renaming and
            // stat overrides below change only that copy. It also appends the hero to playerList
            // and starts its teleport-in.
            var player =  AddPlayer(model.characterDic[id]);
            player.exp = int.Parse(loaddata[6+12*i]);
            // Each experience value is also copied into its b-prefixed field, so both start from
            // the saved number.
            player.bexp = player.exp;
            player.weaponExp = int.Parse(loaddata[7+12*i]);
            player.bweaponExp = player.weaponExp;
            player.clothExp = int.Parse( loaddata[8+12*i]);
            player.bclothExp = player.clothExp;
            player.horseExp = int.Parse(loaddata[9+12*i]);
            player.bhorseExp = player.horseExp;
            player.isCut = bool.Parse(loaddata[10+12*i]);
            player.isKuiHua = bool.Parse(loaddata[11+12*i]);
            // A cut hero is restored as Woman with the woman body sprite. The hero named "小爆哥" is
            // also renamed to "嘤嘤酱", both on the copy and on every label under view.nameMon whose
            // text matches; AddItem takes the same steps for item 10.
            if(player.isCut==true)
            {
                player.characterDefine.CharacterSex = Sex.Woman;
                player.BodySp.sprite = view.womanSprite;
                if(player.characterDefine.Name.Equals("小爆哥"))
                {
                    foreach (Transform item in view.nameMon)
                    {
                         if(item.gameObject.GetComponent<Text>().text.Equals("小爆哥"))
                        {
                            item.gameObject.GetComponent<Text>().text = "嘤嘤酱";
                        }
                    }
                    player.characterDefine.Name = "嘤嘤酱";
                }
            }
                 
            // isKuiHua restores the fixed base stats of 100/100 that item 11 grants; ReCountAtk
            // and ReCountDef below derive the battle stats from them.
            if(player.isKuiHua==true)
            {
                player.characterDefine.Atk = 100;
                player.characterDefine.Def = 100;
            }

            player.horseRate = int.Parse(loaddata[12+12*i]);
            var weaponid = int.Parse(loaddata[13+12*i]);
            // A negative id means the slot stays as AddPlayer's prefab left it. For a real id, the
            // define comes from model.GetWeapon, its weapon object's character is pointed at this
            // hero and the sprite is set, the same steps AddWeapon takes when buying.
            if(weaponid>=0)
            {
                player.weaponDefine =  model.GetWeapon(weaponid);
                player.weaponDefine.weapon.character = player; 
                player.WeaponSp.sprite = view.weapenSprites[weaponid];  
            }
            var clothid = int.Parse(loaddata[14+12*i]);
            if(clothid>=0)
            {
                player.clothDefine =  model.GetCloth(clothid);
                player.clothDefine.cloth.character = player;  
                player.ClothSp.sprite = view.clothSprites[clothid];               
            }
            var horseid = int.Parse(loaddata[15+12*i]);
            if(horseid>=0)
            {
                // The horse panel is shown only when a horse id is stored.
                player.HorsePanel.SetActive(true);
                player.horseDefine =  model.GetHorse(horseid); 
                player.horseDefine.horse.character = player;
                player.HorseSp.sprite = view.horseSprites[horseid];
                // Horse ids that have their own tail sprite map to tail slots 1 to 9. All others
                // use tail 0.
                switch (horseid)
                {
                    case 3:
                        player.HorseTailSp.sprite = view.horseTailSprites[1];
                        break;
                    case 7:
                        player.HorseTailSp.sprite = view.horseTailSprites[2];
                        break;
                    case 8:
                        player.HorseTailSp.sprite = view.horseTailSprites[3];
                        break;
                    case 9:
                        player.HorseTailSp.sprite = view.horseTailSprites[4];
                        break;
                    case 10:
                        player.HorseTailSp.sprite = view.horseTailSprites[5];
                        break;
                    case 11:
                        player.HorseTailSp.sprite = view.horseTailSprites[6];
                        break;
                    case 12:
                        player.HorseTailSp.sprite = view.horseTailSprites[7];
                        break;
                    case 13:
                        player.HorseTailSp.sprite = view.horseTailSprites[8];
                        break;
                    case 14:
                        player.HorseTailSp.sprite = view.horseTailSprites[9];
                        break;
                    default:
                         player.HorseTailSp.sprite = view.horseTailSprites[0];
                        break;
                }                               
            }

            // battleDefLoss is restored before ReCountAtk and ReCountDef run, so the recount sees
            // every saved field.
            player.battleDefLoss = int.Parse(loaddata[16+12*i]);

            player.ReCountAtk();
            player.ReCountDef();

            // The 0.6 s pause per hero is longer than the 0.51 s that ShowWithTeleport waits
            // before it reads the last hero in playerList. Each teleport therefore places the hero
            // it was started for, not the next one added.
            yield return new WaitForSeconds(0.6f);
        }
        // Only after the last hero does the state return to "普通状态" and the up and down panels show
        // again; openPanel stays hidden.
        model.gameState = "普通状态";
        view.dowmPanel.SetActive(true);
        view.upPanel.SetActive(true);
    }

    /// <summary>
    /// Plays the teleport effect at place, then after 0.51 s moves whichever hero is last in
    /// playerList at that moment. RePlacePlayerNormal starts it for the newest hero, so no other
    /// hero may be appended during the wait, or the newer one is the hero placed.
    /// </summary>
    public IEnumerator ShowWithTeleport(Vector2 place)
    {
        GameObject go = Instantiate(view.teleport);
        SoundManager.instance.PlaySound(9);
        go.transform.position = place;
        yield return new WaitForSeconds(0.51f);
        Destroy(go);
        var player=model.playerList[model.playerList.Count-1];
        player.transform.position = place;
        // OnChangePlace is a delegate that can be null when nothing has subscribed, so it is
        // checked before listeners are told about the move.
        if(player.OnChangePlace!=null)
        {
            model.playerList[model.playerList.Count-1].OnChangePlace();
        }
    }

    /// <summary>
    /// Enemy version of ShowWithTeleport with a 0.45 s wait. CallingForEnemy spaces its additions
    /// by at least 0.5 s, which is longer than this wait.
    /// </summary>
    public IEnumerator ShowEnemyWithTeleport(Vector2 place)
    {
        GameObject go = Instantiate(view.teleport);
        SoundManager.instance.PlaySound(9);
        go.transform.position = place;
        yield return new WaitForSeconds(0.45f);
        Destroy(go);
        var enemy = model.enemyList[model.enemyList.Count-1];
        enemy.transform.position = place;        
        if(enemy.OnChangePlace!=null)
        {
            model.enemyList[model.enemyList.Count-1].OnChangePlace();
        }
    }

    /// <summary>
    /// Creates a hero from a dictionary entry and returns it, or returns null when the roster
    /// already holds six (Count &gt; 5). The define is copied field by field into a new
    /// CharacterDefine, so renaming or the 100/100 stats leave model.characterDic untouched;
    /// enemies instead reference the entry itself. The id goes into myCharacter and usedCharacter,
    /// which the tavern and AddEnemy check.
    /// </summary>
    public Player AddPlayer(CharacterDefine characterDefine)
    {
        if(model.playerList.Count>5)
            return null;

        model.myCharacter.Add(characterDefine.ID);
        
        // Refreshes the step display although this method does not change steps;
        // OnZhaoMuButtonDown decrements step just before calling here.
        view.StepText.sprite = view.numSprites[model.step];

        GameObject obj = Instantiate(view.playerBase,view.playerHolder);
       
        Player player = obj.GetComponent<Player>();

        player.characterDefine = new CharacterDefine();
        player.characterDefine.ID = characterDefine.ID;
        player.characterDefine.Name = characterDefine.Name;
        player.characterDefine.Atk = characterDefine.Atk;
        player.characterDefine.Def = characterDefine.Def;
        player.characterDefine.Type = characterDefine.Type;
        if(characterDefine.Type == CharacterType.Wen)
            wenwu =1;
        player.characterDefine.CharacterSex = characterDefine.CharacterSex;

        model.usedCharacter.Add(characterDefine.ID);

        // placeInList is the hero's index in playerList and must match it. ChoseCharacter,
        // RemovePlayer, RemoveList and RePlacePlayerAfterBattle keep the two in step.
        player.placeInList = model.playerList.Count;
        model.playerList.Add(player);
      
        // Battle stats come from the base values by integer division: Atk 300 gives battleAtk 15,
        // and Def 250 gives battleDef 25, which also becomes battleDefMax.
        player.battleAtk = player.characterDefine.Atk/20;
        player.battleDef = player.characterDefine.Def/10;
        player.battleDefMax = player.battleDef;

        player.ShowAtkNum();
        player.ShowDefNum();
        if(player.characterDefine.CharacterSex == Sex.Woman)
        {
           player.BodySp.sprite = view.womanSprite;
        }
        GameObject nameShow = Instantiate(view.characterNameText,view.nameMon);
        CharacterName characterName = nameShow.GetComponent<CharacterName>();
        characterName.character = player;
        // Hero labels sit 1.65 units below the hero; enemy labels use +1.65 to sit above.
        characterName.offect = new Vector3(0.0f,-1.65f,0.0f);
        nameShow.GetComponent<Text>().text =player.characterDefine.Name;
        // Lays out the whole roster and teleports in the last entry, which is this new hero.
        RePlacePlayerNormal();

        return player;
    }

    /// <summary>
    /// Spawns the enemy with dictionary id whichone for a scripted level and has no roster cap,
    /// unlike AddEnemy. The enemy shares the characterDic entry rather than copying it. Stats scale
    /// with year and difficulty. Equipment, a shield and an extra EnemyEquip are rolled from the
    /// year, and RePlaceEnemyNormal teleports the enemy in.
    /// </summary>
    public void AddWeiEnemy(int whichone)
    {
    GameObject obj = Instantiate(view.enemyBase,view.enemyHolder);
       
        Enemy enemy = obj.GetComponent<Enemy>();
        enemy.characterDefine =  model.characterDic[whichone];
        // Marks the id as used so that AddEnemy will not pick it until CallingForEnemy or
        // OpenJiuGuan clears the set.
        model.usedCharacter.Add(whichone);
        enemy.placeInList = model.enemyList.Count;
        model.enemyList.Add(enemy);

        // Difficulty defaults to 1 when it was never stored. A stored value below 1 ends the
        // method here: the enemy is already in enemyList but gets no scaled stats, label,
        // equipment or layout.
        float hardlevel =1;
        if(PlayerPrefs.HasKey("HardLevel"))
        {
            hardlevel = PlayerPrefs.GetFloat("HardLevel");
        }

        if(hardlevel<1)
        {
            return;
        }


        // Attack is base Atk/20, scaled by (17 + year)/18 and by difficulty, then capped at 30.
        // Example: Atk 400 at year 1 and difficulty 1 gives 20 × 18/18 = 20. At year 19 it gives
        // 20 × 36/18 = 40, capped to 30; at difficulty 1.2 and year 1 it gives 24.
        float ATK = enemy.characterDefine.Atk/20.0f*((17+model.whichYear)/18.0f)*hardlevel;
        // Def/10 is integer division done before the float factor (11 + year)/12, so Def 255
        // counts as 25. Example: Def 250 at year 13 gives 25 × 24/12 = 50, while Def 350 at year
        // 13 gives 70, capped at 60.
        float DEF = enemy.characterDefine.Def/10*((11+model.whichYear)/12.0f)*hardlevel;

        if(ATK>30)
        {
            ATK = 30;
        }
        if(DEF>60)
        {
            DEF = 60;
        }


        // The casts truncate, e.g. 23.9 becomes 23.
        enemy.battleAtk = (int)ATK;
        enemy.battleDef = (int)DEF;
        enemy.battleDefMax = enemy.battleDef;

        if(enemy.characterDefine.CharacterSex == Sex.Woman)
        {
           enemy.BodySp.sprite = view.womanSprite;
        }
        GameObject nameShow = Instantiate(view.characterNameText,view.nameMon);
        CharacterName characterName = nameShow.GetComponent<CharacterName>();
        characterName.character = enemy;
        characterName.offect = new Vector3(0.0f,1.65f,0.0f);
        nameShow.GetComponent<Text>().text =enemy.characterDefine.Name;

        // Three independent rolls of 0..99. A roll below −25 + 5 × year gives a high-tier piece:
        // no chance through year 5, 25% at year 10, certain from year 25. Only if that fails does
        // a fresh roll below 50 + 6 × year give a basic piece (56% at year 1); otherwise the slot
        // keeps the prefab default.
        int weaponChance = Random.Range(0,100);
        int clothChance = Random.Range(0,100);
        int horseChance = Random.Range(0,100);
        if(weaponChance<-25+model.whichYear*5)
        {
            // High-tier weapons are ids 18 to the end of weaponDic and basic ones are 0..17. The
            // same id indexes weapenSprites, so both arrays must line up with weaponDic.
            int whichWeapon = Random.Range(18, model.weaponDic.Length);
            enemy.WeapomName = model.weaponDic[whichWeapon].Name;
            enemy.attackType = model.weaponDic[whichWeapon].AttackType;
            enemy.WeaponSp.sprite = view.weapenSprites[whichWeapon];
        }
        else if(Random.Range(0,100)<50+model.whichYear*6)
        {
            int whichWeapon = Random.Range(0, 18);
            enemy.WeapomName = model.weaponDic[whichWeapon].Name;
            enemy.attackType = model.weaponDic[whichWeapon].AttackType;
            enemy.WeaponSp.sprite = view.weapenSprites[whichWeapon];
        }
        if(clothChance<-25+model.whichYear*5)
        {
            // Cloth tiers split at 6: ids 0..5 are basic and ids 6 and up are high tier.
            int whichCloth = Random.Range(6, model.clothDic.Length);
            enemy.ClothName = model.clothDic[whichCloth].Name;
            enemy.ClothSp.sprite = view.clothSprites[whichCloth];
        }
        else if(Random.Range(0,100)<50+model.whichYear*6)
        {
            int whichCloth = Random.Range(0, 6);
            enemy.ClothName = model.clothDic[whichCloth].Name;
            enemy.ClothSp.sprite = view.clothSprites[whichCloth];
        }
        // Horses split at 3: ids 0..2 are basic and ids 3 and up are high tier. The basic fallback
        // threshold is 25 + 6 × year, lower than the 50 used for weapons and cloth, e.g. 31% at
        // year 1. The horse panel turns on only when a horse was rolled.
        if(horseChance<-25+model.whichYear*5)
        {
            enemy.HorsePanel.SetActive(true);
            int whichHorse = Random.Range(3, model.horseDic.Length);
            enemy.HorseName = model.horseDic[whichHorse].Name;
            enemy.HorseSp.sprite = view.horseSprites[whichHorse];
        }
        else if(Random.Range(0, 100) < 25 + model.whichYear*6)
        {
            enemy.HorsePanel.SetActive(true);
            int whichHorse = Random.Range(0, 3);
            enemy.HorseName = model.horseDic[whichHorse].Name;
            enemy.HorseSp.sprite = view.horseSprites[whichHorse];
        }

        enemy.ShowAtkNum();
        enemy.ShowDefNum();

        // Shield chance is 2 × year − 10 percent: none through year 5, 30% at year 20, certain
        // from year 55.
        if(Random.Range(0,100)<model.whichYear*2-10)
        {
            enemy.AddShield();
        }
        // Integer division: year 13 gives dodge 12 and hit 11. JudgeHit and EnemyAttack compare
        // dodge minus hit against a roll of 0..99.
        enemy.dodge = 10+model.whichYear/6;
        enemy.hit = 10+model.whichYear/10;

        enemy.enemyEquips = new List<EnemyEquip>();
        // Extra equipment chance is 3 × year − 15 percent: none through year 5, 45% at year 20.
        // Random.Range(1, 8) returns 1..7, so one of the seven cases always replaces the plain
        // EnemyEquip built first.
        if(Random.Range(0,100)<-15+model.whichYear*3)
        {
            EnemyEquip enemyEquip = new EnemyEquip();
            switch (Random.Range(1,8))
            {
                case 1:
                    enemyEquip = new EnemyEquip01();
                    break;
                case 2:
                    enemyEquip = new EnemyEquip02();
                    break;
                case 3:
                    enemyEquip = new EnemyEquip03();
                    break;
                case 4:
                    enemyEquip = new EnemyEquip04();
                    break;
                case 5:
                    enemyEquip = new EnemyEquip05();
                    break;
                case 6:
                    enemyEquip = new EnemyEquip06();
                    break;
                case 7:
                    enemyEquip = new EnemyEquip07();
                    break;
            }
            enemy.enemyEquips.Add(enemyEquip);
            // The equipment's character is set to its owner; EnemyAttack sets it again before
            // every attack.
            enemyEquip.character = enemy;
        }
        RePlaceEnemyNormal();
    }

    /// <summary>
    /// Same spawn path as AddWeiEnemy, but the id is random. It does nothing once six enemies
    /// exist, and this cap is checked before anything is instantiated.
    /// </summary>
    public void AddEnemy()
    {
        if(model.enemyList.Count>5)
            return;
        GameObject obj = Instantiate(view.enemyBase,view.enemyHolder);
       
        Enemy enemy = obj.GetComponent<Enemy>();
        int useWhich = 0;
        do
        {
            // Rerolls until the id is in neither usedCharacter nor myCharacter, so at least one
            // such id must exist in characterDic or the loop never ends.
            useWhich = Random.Range(0,model.characterDic.Length);
        }
        while((model.usedCharacter.Contains(useWhich)||(model.myCharacter.Contains(useWhich))));

        enemy.characterDefine =  model.characterDic[useWhich];
        model.usedCharacter.Add(useWhich);
        enemy.placeInList = model.enemyList.Count;
        model.enemyList.Add(enemy);

        // Same difficulty default and early return as in AddWeiEnemy: below 1 the enemy stays
        // listed but keeps its prefab stats and gets no label, equipment or layout.
        float hardlevel =1;
        if(PlayerPrefs.HasKey("HardLevel"))
        {
            hardlevel = PlayerPrefs.GetFloat("HardLevel");
        }

        if(hardlevel<1)
        {
            return;
        }


        // Same scaling and caps as AddWeiEnemy: Atk/20 × (17 + year)/18 × difficulty capped at 30,
        // and integer Def/10 × (11 + year)/12 × difficulty capped at 60.
        float ATK = enemy.characterDefine.Atk/20.0f*((17+model.whichYear)/18.0f)*hardlevel;
        float DEF = enemy.characterDefine.Def/10*((11+model.whichYear)/12.0f)*hardlevel;

        if(ATK>30)
        {
            ATK = 30;
        }
        if(DEF>60)
        {
            DEF = 60;
        }


        enemy.battleAtk = (int)ATK;
        enemy.battleDef = (int)DEF;
        enemy.battleDefMax = enemy.battleDef;

        if(enemy.characterDefine.CharacterSex == Sex.Woman)
        {
           enemy.BodySp.sprite = view.womanSprite;
        }
        GameObject nameShow = Instantiate(view.characterNameText,view.nameMon);
        CharacterName characterName = nameShow.GetComponent<CharacterName>();
        characterName.character = enemy;
        characterName.offect = new Vector3(0.0f,1.65f,0.0f);
        nameShow.GetComponent<Text>().text =enemy.characterDefine.Name;

        // Equipment rolls match AddWeiEnemy: a high tier below −25 + 5 × year, else a fresh roll
        // for the basic tier, with horses using the lower 25 + 6 × year threshold.
        int weaponChance = Random.Range(0,100);
        int clothChance = Random.Range(0,100);
        int horseChance = Random.Range(0,100);
        if(weaponChance<-25+model.whichYear*5)
        {
            int whichWeapon = Random.Range(18, model.weaponDic.Length);
            enemy.WeapomName = model.weaponDic[whichWeapon].Name;
            enemy.attackType = model.weaponDic[whichWeapon].AttackType;
            enemy.WeaponSp.sprite = view.weapenSprites[whichWeapon];
        }
        else if(Random.Range(0,100)<50+model.whichYear*6)
        {
            int whichWeapon = Random.Range(0, 18);
            enemy.WeapomName = model.weaponDic[whichWeapon].Name;
            enemy.attackType = model.weaponDic[whichWeapon].AttackType;
            enemy.WeaponSp.sprite = view.weapenSprites[whichWeapon];
        }
        if(clothChance<-25+model.whichYear*5)
        {
            int whichCloth = Random.Range(6, model.clothDic.Length);
            enemy.ClothName = model.clothDic[whichCloth].Name;
            enemy.ClothSp.sprite = view.clothSprites[whichCloth];
        }
        else if(Random.Range(0,100)<50+model.whichYear*6)
        {
            int whichCloth = Random.Range(0, 6);
            enemy.ClothName = model.clothDic[whichCloth].Name;
            enemy.ClothSp.sprite = view.clothSprites[whichCloth];
        }
        if(horseChance<-25+model.whichYear*5)
        {
            enemy.HorsePanel.SetActive(true);
            int whichHorse = Random.Range(3, model.horseDic.Length);
            enemy.HorseName = model.horseDic[whichHorse].Name;
            enemy.HorseSp.sprite = view.horseSprites[whichHorse];
        }
        else if(Random.Range(0, 100) < 25 + model.whichYear*6)
        {
            enemy.HorsePanel.SetActive(true);
            int whichHorse = Random.Range(0, 3);
            enemy.HorseName = model.horseDic[whichHorse].Name;
            enemy.HorseSp.sprite = view.horseSprites[whichHorse];
        }

        enemy.ShowAtkNum();
        enemy.ShowDefNum();

        // Shield at 2 × year − 10 percent, dodge 10 + year/6 and hit 10 + year/10, as in
        // AddWeiEnemy.
        if(Random.Range(0,100)<model.whichYear*2-10)
        {
            enemy.AddShield();
        }

        enemy.dodge = 10+model.whichYear/6;
        enemy.hit = 10+model.whichYear/10;

        enemy.enemyEquips = new List<EnemyEquip>();
        // Extra equipment at 3 × year − 15 percent, one of seven kinds chosen uniformly.
        if(Random.Range(0,100)<-15+model.whichYear*3)
        {
            EnemyEquip enemyEquip = new EnemyEquip();
            switch (Random.Range(1,8))
            {
                case 1:
                    enemyEquip = new EnemyEquip01();
                    break;
                case 2:
                    enemyEquip = new EnemyEquip02();
                    break;
                case 3:
                    enemyEquip = new EnemyEquip03();
                    break;
                case 4:
                    enemyEquip = new EnemyEquip04();
                    break;
                case 5:
                    enemyEquip = new EnemyEquip05();
                    break;
                case 6:
                    enemyEquip = new EnemyEquip06();
                    break;
                case 7:
                    enemyEquip = new EnemyEquip07();
                    break;
            }
            enemy.enemyEquips.Add(enemyEquip);
            enemyEquip.character = enemy;
        }
        // Lays the enemies out and teleports in this newest one.
        RePlaceEnemyNormal();
    }

    /// <summary>
    /// Spawns a boss from the Resources prefab "BOSS/" + BossName, so the name must match a prefab
    /// there. Sprites come from the prefab, the label gets a bold 50-point font, and one boss
    /// equipment is attached by name. Any name other than "BOSS01" gets the BOSS02 label text and
    /// equipment. It neither marks an id used nor checks the roster cap; CallingForEnemy adds six.
    /// </summary>
    public void AddBoss(string BossName)
    {
        GameObject obj = Instantiate<GameObject>( Resources.Load("BOSS/"+BossName) as GameObject,view.enemyHolder);
        Enemy enemy = obj.GetComponent<Enemy>();
        enemy.placeInList = model.enemyList.Count;
        model.enemyList.Add(enemy);
        GameObject nameShow = Instantiate(view.characterNameText,view.nameMon);
        CharacterName characterName = nameShow.GetComponent<CharacterName>();
        characterName.character = enemy;
        characterName.offect = new Vector3(0.0f,1.65f,0.0f);
        Text nametext = nameShow.GetComponent<Text>();
        enemy.enemyEquips = new List<EnemyEquip>();

        nametext.fontSize = 50;
        nametext.fontStyle = FontStyle.Bold;

        EnemyEquip enemyEquip =new EnemyEquip();
        switch (BossName)
        {
            case "BOSS01":
                nametext.text = "BOSS吕布";
                enemyEquip = new BOSS01EQUIP();
                break;
            case "BOSS02":
                nametext.text = "BOSS张角";
                enemyEquip = new BOSS02EQUIP();
                break;
            default:
                nametext.text = "BOSS张角";
                enemyEquip = new BOSS02EQUIP();
                break;
        }
        
        enemy.enemyEquips.Add(enemyEquip);
        enemyEquip.character = enemy;

        // The difficulty check comes after the label and equipment are set. With a stored value
        // below 1, the boss has both but keeps its prefab battle stats and is not laid out.
        float hardlevel =1;
        if(PlayerPrefs.HasKey("HardLevel"))
        {
            hardlevel = PlayerPrefs.GetFloat("HardLevel");
        }
        if(hardlevel<1)
        {
            return;
        }
        // Boss stats are fixed and not scaled by year or difficulty: 60/60 for both named bosses,
        // and 24 attack with 60 defense for any other name.
        switch (BossName)
        {
            case "BOSS01":
                enemy.battleAtk = 60;
                enemy.battleDef = 60;
                enemy.battleDefMax = 60;
                break;
            case "BOSS02":
                enemy.battleAtk = 60;
                enemy.battleDef = 60;
                enemy.battleDefMax = 60;
                break;   
            default:
                enemy.battleAtk = 24;
                enemy.battleDef = 60;
                enemy.battleDefMax = 60;
                break;
        }
        
        enemy.ShowAtkNum();
        enemy.ShowDefNum();
        
        RePlaceEnemyNormal();
    }

    /// <summary>
    /// Only waits one second; the boss intro sequence runs inside CallingForEnemy.
    /// </summary>
    public IEnumerator ShowBoss()
    {
        yield return  new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Places heroes on a row at y = −2.3, 3.8 units apart and centered on x = 0, with x = (i −
    /// count/2 + 0.5) × 3.8. For three heroes that gives −3.8, 0 and 3.8. Every hero but the last
    /// moves at once and is told through OnChangePlace; the last arrives through ShowWithTeleport,
    /// which suits calls made right after a hero is appended.
    /// </summary>
    public void RePlacePlayerNormal()
    { 
        // count is a float, so count/2.0 keeps the half step for even counts, e.g. two heroes sit
        // at −1.9 and 1.9.
        float count = model.playerList.Count;
        for (int i = 0; i < count; i++)
        {
            float space = 3.8f;
            Player player = model.playerList[i];
            Vector2 place = new Vector2((i-count/2.0f+0.5f)*space,-2.3f);
            if(i<(count-1))
            {
                player.transform.position = place;
                if(player.OnChangePlace!=null)
                {
                    model.playerList[i].OnChangePlace();
                }
            }
            else
            {
                StartCoroutine(ShowWithTeleport(place));
            }
        }
    }

    /// <summary>
    /// Same layout as RePlacePlayerNormal, but every hero moves at once with no teleport.
    /// RemovePlayer and RemovePlayerBattle use it to close gaps.
    /// </summary>
    public void RePlacePlayerBattle()
    { 
        float count = model.playerList.Count;
        for (int i = 0; i < count; i++)
        {
            float space = 3.8f;
            Player player = model.playerList[i];
            Vector2 place = new Vector2((i-count/2.0f+0.5f)*space,-2.3f);

            player.transform.position = place;
            if(player.OnChangePlace!=null)
            {
                model.playerList[i].OnChangePlace();
            }
            
        }
    }

    /// <summary>
    /// Restores the roster after a win from playerDieList, the copy PrepareBattle took, so heroes
    /// who fell come back too. First each hero is parked at x = 30 and renumbered in that order.
    /// After 0.5 s they are re-added one at a time, each RePlacePlayerNormal call teleporting in
    /// the newest, 0.6 s apart so each 0.51 s teleport finishes first.
    /// </summary>
    public IEnumerator RePlacePlayerAfterBattle()
    { 
        // A new list replaces the old one rather than clearing it.
        model.playerList = new List<Player>();
        float die = model.playerDieList.Count;
        for (int i = 0; i < die; i++)
        {
            model.playerDieList[i].transform.position = new Vector2(30.0f,0.0f);
            model.playerDieList[i].placeInList = i;
            if(model.playerDieList[i].OnChangePlace!=null)
            {
                model.playerDieList[i].OnChangePlace();
            }
        }
        yield return new WaitForSeconds(0.5f);
        
        for (int i = 0 ; i <model.playerDieList.Count; i++)
        {
            model.playerList.Add(model.playerDieList[i]);
            RePlacePlayerNormal();
            // playerList is rebuilt in the order of the copy, so playerList[i] and
            // playerDieList[i] are the same hero here.
            model.playerList[i].BExpToExp();
            model.playerDieList[i].ReCountAtk();
            model.playerDieList[i].ReCountDef();
            yield return new WaitForSeconds(0.6f);
        }

        // The year then advances and steps reset to year + 4, capped at 12: moving into year 4
        // gives 8 steps, and from year 8 on it is always 12. The year sprite index is clamped at
        // 60 because the year can now be 61.
        model.gameState = "普通状态";
        view.upPanel.SetActive(true);
        view.DownUImon.SetActive(true);
        model.whichYear++;
        model.step = Mathf.Min(model.whichYear+4,12);
        view.YearText.sprite = view.numSprites[Mathf.Min(model.whichYear,60)];
        view.StepText.sprite = view.numSprites[model.step];

        // Finishing year 60 makes the year 61 and ends the run through ShowLosePanel, whose
        // year-above-60 branch shows the completion text. Otherwise a roll of exactly 99 on 0..99
        // (1%) shows view.hongbao.
        if(model.whichYear>60)
        {
            ShowLosePanel();
        }
        else if(Random.Range(0,100)>98)
        {

            view.hongbao.SetActive(true);
        }    
    }
    /// <summary>
    /// Enemy version of RePlacePlayerNormal on the row y = 2.3, with the same 3.8 spacing and
    /// centering; the last enemy arrives through ShowEnemyWithTeleport.
    /// </summary>
    public void RePlaceEnemyNormal()
    {
        float count = model.enemyList.Count;
        for (int i = 0; i < count; i++)
        {
            float space = 3.8f;
            Enemy enemy = model.enemyList[i];
            Vector2 place = new Vector2((i-count/2.0f+0.5f)*space,2.3f);            
            if(i<count-1)
            {
                enemy.transform.position = place;
                if(enemy.OnChangePlace!=null)
                {
                    model.enemyList[i].OnChangePlace();
                }
            }
            else
            {
                StartCoroutine(ShowEnemyWithTeleport(place));
            }
        }
    }

    /// <summary>
    /// Moves every enemy at once to the centered row at y = 2.3; RemoveEnemy calls it right after
    /// scheduling the enemy's destruction.
    /// </summary>
    public void RePlaceEnemyBattle()
    {
        float count = model.enemyList.Count;
        for (int i = 0; i < count; i++)
        {
            float space = 3.8f;
            Enemy enemy = model.enemyList[i];
            Vector2 place = new Vector2((i-count/2.0f+0.5f)*space,2.3f);            
            enemy.transform.position = place;
            if(enemy.OnChangePlace!=null)
            {
                model.enemyList[i].OnChangePlace();
            }
        }
    }

    /// <summary>
    /// Handles a click on a hero outside battle and outside the recruit prompt. The first click
    /// selects the hero and moves view.choseLine onto it, and a second click on the same hero
    /// deselects it. A click on another hero swaps the two in position, playerList slot and
    /// placeInList, so list order and screen order stay alike.
    /// </summary>
    public void ChoseCharacter(Player player)
    {
        if(model.gameState == "战斗状态")
        {
            return;
        }
        if(model.gameState == "选人状态")
            return;
        if(model.currentPlayer==null)
        {
            view.choseLine.gameObject.SetActive(true);
            model.currentPlayer = player;
            view.choseLine.position = model.currentPlayer.transform.position;
        }
        else
        {
            if(player == model.currentPlayer)
            {
              view.choseLine.gameObject.SetActive(false);
              model.currentPlayer = null;
            }
            else
            {
                view.choseLine.gameObject.SetActive(false);
                // Both indices are read before any slot is written. Example: with the selected
                // hero in slot 0 and the clicked hero in slot 2, the selected hero ends in slot 2
                // and the clicked one in slot 0, each with matching placeInList.
                Vector2 playerplace = player.transform.position;
                player.transform.position = model.currentPlayer.transform.position;
                model.currentPlayer.transform.position = playerplace;

                int playerIndex = player.placeInList;
                int currentPlayerIndex = model.currentPlayer.placeInList;
                model.playerList[playerIndex] = model.currentPlayer;
                model.playerList[currentPlayerIndex] = player;

                model.playerList[playerIndex].placeInList = playerIndex;
                model.playerList[currentPlayerIndex].placeInList = currentPlayerIndex; 

                model.currentPlayer = null;  

                // Both heroes are told after renumbering, so handlers see the new placeInList
                // values.
                model.playerList[playerIndex].OnChangePlace();  
                model.playerList[currentPlayerIndex].OnChangePlace();            
            }
        }
    }

    /// <summary>
    /// Removes a hero for good. It clears any selection, lowers placeInList of every later hero,
    /// drops the id from myCharacter so the tavern may offer the hero again, calls OnPlayerDestory,
    /// destroys the object and closes the gap. Example: removing slot 1 of four turns slots 2 and 3
    /// into 1 and 2.
    /// </summary>
    public void RemovePlayer(Player player)
    {
        if(model.currentPlayer!=null)
        {
            view.choseLine.gameObject.SetActive(false);
            model.currentPlayer = null;
        }
        var whichlist = player.placeInList;
        for (int i = 0; i < model.playerList.Count; i++)
        {
            if(model.playerList[i].placeInList>whichlist)
            {
                model.playerList[i].placeInList--;
            }
        }
        model.myCharacter.Remove(player.characterDefine.ID);
        model.playerList.Remove(player);
        player.OnPlayerDestory();
        Destroy(player.gameObject);
        RePlacePlayerBattle();
    }

    /// <summary>
    /// Takes the hero out of playerList without destroying it, lowering placeInList of each entry
    /// whose list position is past the hero's. The hero stays in playerDieList, so
    /// RePlacePlayerAfterBattle brings it back.
    /// </summary>
    public void RemoveList(Player player)
    {
        var whichlist = player.placeInList;
        for (int i = 0; i < model.playerList.Count; i++)
        {
            if(i>whichlist)
            {
                model.playerList[i].placeInList--;
            }
        }
        model.playerList.Remove(player);
    }

    /// <summary>
    /// Parks the hero at x = 30, away from the row, and re-lays the others at once; the hero object
    /// stays alive.
    /// </summary>
    public void RemovePlayerBattle(Player player)
    {
        player.transform.position = new Vector3(30,0,0);
        if(player.OnChangePlace!=null)
            player.OnChangePlace();
        RePlacePlayerBattle();
    }

    /// <summary>
    /// Enemy version of RemoveList, comparing placeInList values. Once enemyList is empty, ChickWin
    /// ends the battle.
    /// </summary>
    public void EnemyRemoveList(Enemy enemy)
    {
        var whichlist = enemy.placeInList;
        for (int i = 0; i < model.enemyList.Count; i++)
        {
            if(model.enemyList[i].placeInList>whichlist)
            {
                model.enemyList[i].placeInList--;
            }
        }
        model.enemyList.Remove(enemy);
    }

    /// <summary>
    /// Destroys the enemy object after 0.1 s and lays out enemyList at once. In this class, only
    /// EnemyRemoveList takes an enemy out of enemyList.
    /// </summary>
    public void RemoveEnemy(Enemy enemy)
    {
        enemy.OnPlayerDestory();
        Destroy(enemy.gameObject,0.1f);
        RePlaceEnemyBattle();
    }

    /// <summary>
    /// Toggles the property panels. When they are hidden, one PropotyShowPanel per hero is created
    /// on the canvas and tracked in model.propotyShowPanels; when they are shown, all are
    /// destroyed. A hero added while the panels are up gets none until the next toggle.
    /// </summary>
    public void OnShowPropotyButtonDown()
    {
        SoundManager.instance.PlaySound(0);
        if (model.isShowPropoty == false)
        {
            for (int i = 0; i < model.playerList.Count; i++)
            {
                GameObject obj = Instantiate(view.propotyShowPanel,view.canvas);
                PropotyShowPanel panel =  obj.GetComponent<PropotyShowPanel>();
                Player player =  model.playerList[i];
                panel.player = player;
                model.propotyShowPanels.Add(panel);
                panel.Show();
               
            }
            model.isShowPropoty = true;
        }
       else
        {
            // Panels are destroyed and the list is replaced.
            for (int i = model.propotyShowPanels.Count-1; i >=0 ; i--)
            {
               Destroy(model.propotyShowPanels[i].gameObject);
            }
            model.propotyShowPanels = new List<PropotyShowPanel>();
            model.isShowPropoty = false; 
        }
    }

    /// <summary>
    /// Leaves any shop or the tavern for "普通状态". While the state is "无法行动" the button only plays
    /// its click. The shop panel is looked up in view.panelDic by the state string, so each shop
    /// state needs a matching key; leaving the tavern also hides its recruit prompt.
    /// </summary>
    public void OnBackButtonDown()
    {
        SoundManager.instance.PlaySound(0);
        if(model.gameState=="无法行动")
        {
            return;
        }
        var state = model.gameState;
        if(state=="酒馆状态"||state=="武器店状态"||state=="服装店状态"||state=="道具店状态"||state=="马场状态")
        {
            GameObject panel;
            view.panelDic.TryGetValue(state,out panel);
            if(panel!=null)
            {
                if(state=="酒馆状态")
                {
                    view.jiuguanBuyPanel.SetActive(false);
                } 
                panel.SetActive(false);               
            }
        }
        // These resets run for any state that passed the first check, so the text is cleared, the
        // down panel returns and the back button hides.
        view.ShowText.text = "";
        model.gameState = "普通状态";
        view.dowmPanel.SetActive(true);
        view.backButton.SetActive(false);
    } 
    
    /// <summary>
    /// Rerolls the open shop by calling its Open method again, which charges another step; the
    /// tavern is free while "刘备", "曹操" or "孙权" is in the roster. With no steps left, only the
    /// no-step notice appears. ChangePanel returns early for the same state, but the Open method
    /// still goes on to reroll the stock.
    /// </summary>
    public void OnReflashButtonDown()
    {
        if(model.step<=0)
        {
            Instantiate(view.NoStepShowOBJ,view.canvas);
            return;
        } 
        var state = model.gameState;
        if(state=="酒馆状态")
        {
            OpenJiuGuan() ;
        } 
        else if(state=="武器店状态")
        {
            OpenWuQiDian();
        } 
        else if(state=="服装店状态")
        {
            OpenFuZhuangDian();
        } 
        else if(state=="马场状态")
        {
            OpenMaChang();
        } 
        else if(state=="道具店状态")
        {
            OpenDaoJuDian();
        }
    } 

    /// <summary>
    /// Saves through model.SaveData every time the next-day panel opens.
    /// </summary>
    public void OpenNextDayPanel()
    {
        view.shenqitishi.SetActive(false);
        model.SaveData();
        SoundManager.instance.PlaySound(0);
        view.NextDayPanel.SetActive(true);
    }
    /// <summary>
    /// Only hides the panel; PrepareBattle also calls it when there are no heroes.
    /// </summary>
    public void CloseNextDayPanel()
    {
        SoundManager.instance.PlaySound(0);
        view.NextDayPanel.SetActive(false);
    }


    /// <summary>
    /// 酒馆
    /// </summary>
    public void OpenJiuGuan()
    {
        SoundManager.instance.PlaySound(0);
        // Counts heroes named "刘备", "曹操" or "孙权". With at least one present, the tavern costs no
        // step and opens even at zero steps.
        int havelius = 0;
        for (int i = 0; i < model.playerList.Count; i++)
        {
            if(model.playerList[i].characterDefine.Name.Equals("刘备")||model.playerList[i].characterDefine.Name.Equals("曹操")||model.playerList[i].characterDefine.Name.Equals("孙权"))
            {
                havelius++;
            }
        }
        if(model.step<=0&&havelius==0)
        {
            Instantiate(view.NoStepShowOBJ,view.canvas);
            return;
        }
        if(havelius==0)
         model.step--;

        view.StepText.sprite = view.numSprites[model.step];

        // The step is already spent; ChangePanel clears loot, hides the previous shop and shows
        // the tavern.
        ChangePanel("酒馆状态");

        // Each seat fills with chance 20 + year/5 percent (integer division: 21% at year 5, 32% at
        // year 60). It gets an id that is neither owned nor already seated. usedCharacter is
        // cleared first, so only this visit's seats count, and a free id must exist or the
        // do-while never ends.
        int jiuguanpople = 0;
        model.usedCharacter.Clear();
        for (int i = 0; i < view.jiuGuanPeoples.Length; i++)
        { 
            int chance = Random.Range(0,100);
            int g = 20+model.whichYear/5;
            if(chance<g)
            {
              view.jiuGuanPeoples[i].gameObject.SetActive(true);
              int useWhich = 0;
              do
              {
                  useWhich = Random.Range(0,model.characterDic.Length);
              }
              while((model.usedCharacter.Contains(useWhich)||(model.myCharacter.Contains(useWhich)))); 
              view.jiuGuanPeoples[i].characterDefine = model.characterDic[useWhich];
              model.usedCharacter.Add(useWhich);
              jiuguanpople++;
            }
            else
            {
              view.jiuGuanPeoples[i].gameObject.SetActive(false);
            }
        }

        // If every roll failed, one random seat is filled anyway, so each visit shows at least one
        // candidate. This fallback id is not added to usedCharacter.
        if(jiuguanpople==0)
        {
            int whichone = Random.Range(0,view.jiuGuanPeoples.Length);
            view.jiuGuanPeoples[whichone].gameObject.SetActive(true);
            int useWhich = 0;
            do
            {
                useWhich = Random.Range(0,model.characterDic.Length);
            }
            while((model.usedCharacter.Contains(useWhich)||(model.myCharacter.Contains(useWhich)))); 
            view.jiuGuanPeoples[whichone].characterDefine = model.characterDic[useWhich];
        }
        view.dowmPanel.SetActive(false);
        view.backButton.SetActive(true);
    }

    /// <summary>
    /// Switches between shop states. Reopening the shop that is already open returns at once, but
    /// only from this method; the calling Open method has spent its step and still rerolls.
    /// Otherwise it hides view.shenqitishi, clears loot, hides the current shop panel, shows the
    /// panel for nextState and stores it. A nextState outside the five shop strings changes nothing
    /// beyond the cleanup.
    /// </summary>
    public void ChangePanel(string nextState)
    {
        view.shenqitishi.SetActive(false);
        var state = model.gameState;
        if (state != "普通状态")
        {
            if (nextState == state)
            {
                return;
            }
        }

        // Loot icons left from the last battle are destroyed whenever a shop opens.
        CleanWinAdd();
        if(state=="酒馆状态"||state=="武器店状态"||state=="服装店状态"||state=="道具店状态"||state=="马场状态")
        {
            GameObject panel;
            view.panelDic.TryGetValue(state,out panel);
            if(panel!=null)
            {
                if(state=="酒馆状态")
                {
                    view.jiuguanBuyPanel.SetActive(false);
                } 
                panel.SetActive(false);
                view.ShowText.text = "";               
            }
        }
        // model.gameState changes only for the five shop strings; the panel lookup may fail and
        // leave no panel shown while the state still changes.
        if(nextState=="酒馆状态"||nextState=="武器店状态"||nextState=="服装店状态"||nextState=="道具店状态"||nextState=="马场状态")
        {
            GameObject panel;
            view.panelDic.TryGetValue(nextState,out panel);
            if(panel!=null)
            {
                panel.SetActive(true);
            }
            model.gameState = nextState;
        }
    }

    /// <summary>
    /// Opens the recruit prompt for a seated candidate and sets "选人状态", which makes ChoseCharacter
    /// ignore hero clicks until recruiting or quitting returns to "酒馆状态". The stats shown are the
    /// battle values AddPlayer would give, Atk/20 and Def/10, e.g. Atk 300 and Def 250 show 15 and
    /// 25.
    /// </summary>
    public void ChoseJiuGuanPeople(JiuGuanPeople jiuGuanPeople)
    {
        model.gameState = "选人状态";
        model.currentJiuGuanPeople = jiuGuanPeople;
        view.jiuguanBuyPanel.SetActive(true);
        var atk = jiuGuanPeople.characterDefine.Atk/20;
        var def = jiuGuanPeople.characterDefine.Def/10;
        int whichsex;
        string whatsex;
        // typeSexSprites holds sex icons at 0 (Man) and 1 (Woman) and type icons at 2 (Wen) and 3
        // (Wu). Any sex other than Man and any type other than Wen take the second choice.
        if(jiuGuanPeople.characterDefine.CharacterSex == Sex.Man)
        {
            whichsex = 0;
            whatsex = "男";
        }
        else
        {
            whichsex = 1;
            whatsex = "女";
        }
        int whichcType;
        string whattype;
        if(jiuGuanPeople.characterDefine.Type == CharacterType.Wen)
        {
            whichcType = 2;
            whattype = "文";
        }
        else
        {
            whichcType = 3;
            whattype = "武";
        }
        view.jiuguanAtk.sprite = view.numSprites[atk];
        view.jiuguanDef.sprite = view.numSprites[def];
        view.jiuguanSex.sprite = view.typeSexSprites[whichsex];
        view.jiuguanType.sprite = view.typeSexSprites[whichcType];
        view.jiuguanName.text = jiuGuanPeople.characterDefine.Name;
        view.ShowText.text = string.Format("{0}<{1}><{2}> 攻击:{3} 防御:{4}",jiuGuanPeople.characterDefine.Name,whatsex,whattype,atk,def);
    }

    /// <summary>
    /// Recruiting costs one step and needs room. At six heroes the full-team notice appears
    /// instead, matching AddPlayer's own cap. Any hero selection is cleared before the new hero
    /// changes the layout.
    /// </summary>
    public void OnZhaoMuButtonDown()
    {
        SoundManager.instance.PlaySound(0);
        if(model.step<1)
        {
            Instantiate(view.NoStepShowOBJ,view.canvas);
            return;
        }
        if(model.playerList.Count>5)
        {
            Instantiate(view.fullTeamShowOBJ,view.canvas);
            return;
        } 
        view.choseLine.gameObject.SetActive(false);
        model.currentPlayer = null;
        model.step--;
        AddPlayer(model.currentJiuGuanPeople.characterDefine);
        model.currentJiuGuanPeople.gameObject.SetActive(false);
        model.currentJiuGuanPeople = null;
        view.jiuguanBuyPanel.SetActive(false);
        view.ShowText.text = "";
        model.gameState = "酒馆状态";
    }

    /// <summary>
    /// Cancels the prompt without charging a step; the candidate stays seated.
    /// </summary>
    public void OnQuitZhaoMuButtonDown()
    {
        SoundManager.instance.PlaySound(0);
        model.currentJiuGuanPeople = null;
        view.jiuguanBuyPanel.SetActive(false);
        model.gameState = "酒馆状态";
    }

    /// <summary>
    /// 武器店
    /// </summary>
    public void OpenWuQiDian()
    {
        // Opening the weapon shop costs one step, and each weapon applied costs another in
        // AddWeapon.
        SoundManager.instance.PlaySound(0);
        if(model.step<=0)
        {
            Instantiate(view.NoStepShowOBJ,view.canvas);
            return;
        }
        model.step--;
        view.StepText.sprite = view.numSprites[model.step];

        ChangePanel("武器店状态");
        // Every slot is restocked. The high tier (ids 18 and up) comes with chance year/3.55
        // percent; at year 20 that is 5.63, so rolls 0..5 win, 6%. Otherwise 60% pick ids 0..5,
        // 32% ids 6..11 and 8% ids 12..17. The id indexes both weaponDic and weapenIconSprites.
        for (int i = 0; i < view.weaponIcoms.Length; i++)
        {  
            view.weaponIcoms[i].gameObject.SetActive(true);
            bool ishigh = false;
            if(Random.Range(0, 100) < model.whichYear/3.55f)
            {
                ishigh = true;
            }
            int whichWeapon;
            if(ishigh)
            {
                whichWeapon = Random.Range(18, view.weapenIconSprites.Count);
            }
            else
            {
                int chance = Random.Range(0,100);
                if(chance<60)
                {
                     whichWeapon = Random.Range(0, 6);
                }
                else if(chance<92)
                {
                    whichWeapon = Random.Range(6, 12);
                }
                else
                {
                    whichWeapon = Random.Range(12, 18);
                }              
            }
            view.weaponIcoms[i].whichOne = whichWeapon;
            view.weaponIcoms[i].sp.sprite = view.weapenIconSprites[whichWeapon];
        }
        view.dowmPanel.SetActive(false);
        view.backButton.SetActive(true);
    }

    /// <summary>
    /// Describes the hovered weapon: its type, its attack as Atk/20 in floating point, and a
    /// full-level value shown as twice that, e.g. Atk 100 reads 5 (full level 10).
    /// </summary>
    public void ShowWeapon(WeaponIcom weaponIcom)
    {
        view.ShowText.gameObject.SetActive(true);
        var weapon = model.weaponDic[weaponIcom.whichOne];

        string whatwei;
        if(weapon.Type == CharacterType.Wen)
        {
            whatwei = "文";
        }
        else
        {
            whatwei = "武";
        }
        view.ShowText.text = string.Format("{0}，<<color=red>{1}</color>>攻击<color=blue>{2}</color>(满级<color=blue>{3}</color>) {4}",weapon.Name,whatwei,weapon.Atk/20.0f,weapon.Atk/20.0f*2,weapon.ShowWord);
    }

    /// <summary>
    /// Applies a dragged weapon to the hero under the mouse, found with Physics2D.OverlapPointAll
    /// at the cursor's world point. The first collider with a Player decides, and dropping on no
    /// hero does nothing.
    /// </summary>
    public void AddWeapon(WeaponIcom weaponIcom)
    {
        if(model.step<=0)
        {
           Instantiate(view.NoStepShowOBJ,view.canvas);
           return;
        }
        Collider2D[] colliders = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        for (int i = 0; i < colliders.Length; i++)
        {
            if(colliders[i].GetComponent<Player>())
            {
                Player player = colliders[i].GetComponent<Player>();
                // Ids with id % 6 below 3 fit Wu heroes and the rest fit Wen. For example, id 8
                // gives 2 (Wu only) and id 22 gives 4 (Wen only). A mismatch plays sound 11 and
                // costs nothing.
                int whichType = weaponIcom.whichOne%6; 
                if(player.characterDefine.Type == CharacterType.Wu &&whichType<3)
                {
                     player.weaponDefine = model.GetWeapon(weaponIcom.whichOne);
                     player.weaponDefine.weapon.character =player;
                     player.WeaponSp.sprite = view.weapenSprites[weaponIcom.whichOne];
                     weaponIcom.gameObject.SetActive(false);
                     SoundManager.instance.PlaySound(10);
                }
                else if(player.characterDefine.Type == CharacterType.Wen&&whichType>=3)
                {
                     player.weaponDefine = model.GetWeapon(weaponIcom.whichOne);
                     player.weaponDefine.weapon.character =player;
                     player.WeaponSp.sprite = view.weapenSprites[weaponIcom.whichOne];
                     weaponIcom.gameObject.SetActive(false);
                     SoundManager.instance.PlaySound(10);
                }
                else
                {
                    SoundManager.instance.PlaySound(11);
                    return;
                }
                // A fitting weapon restarts weapon experience at 0, recounts attack, notifies
                // OnWeaponChange and then costs one step.
                player.weaponExp = 0;
                view.ShowText.text = "";
                player.ReCountAtk();
                if(player.OnWeaponChange!=null)
                {
                    player.OnWeaponChange();
                }
                model.step--;
                view.StepText.sprite = view.numSprites[model.step];
                return;
            }
        }
    }
    /// <summary>
    /// 服装
    /// </summary>
    public void OpenFuZhuangDian()
    {
        // Same pricing as the weapon shop: one step to open and one per cloth applied.
        SoundManager.instance.PlaySound(0);
        if(model.step<=0)
        {
            Instantiate(view.NoStepShowOBJ,view.canvas);
            return;
        }
        model.step--;
        view.StepText.sprite = view.numSprites[model.step];

        ChangePanel("服装店状态");
        // Cloth tiers: high-tier ids 6 and up with chance year/3.55 percent; otherwise 60% pick
        // ids 0..1, 32% ids 2..3 and 8% ids 4..5.
        for (int i = 0; i < view.clothIcoms.Length; i++)
        { 
            view.clothIcoms[i].gameObject.SetActive(true);
           bool ishigh = false;
            if(Random.Range(0, 100) < model.whichYear/3.55f)
            {
                ishigh = true;
            }
            int whichCloth ;
            if(ishigh)
            {
                whichCloth = Random.Range(6, view.clothIconSprites.Count);
            }
            else
            {
                int chance = Random.Range(0,100);
                if(chance<60)
                {
                     whichCloth = Random.Range(0, 2);
                }
                else if(chance<92)
                {
                    whichCloth = Random.Range(2, 4);
                }
                else
                {
                    whichCloth = Random.Range(4, 6);
                }              
            }
            view.clothIcoms[i].whichOne = whichCloth;
            view.clothIcoms[i].sp.sprite = view.clothIconSprites[whichCloth];
        }
        view.dowmPanel.SetActive(false);
        view.backButton.SetActive(true);
    }

    /// <summary>
    /// Defense shows as Def/10 in floating point, with twice that as the full-level value, e.g. Def
    /// 50 reads 5 (10).
    /// </summary>
    public void ShowChoth(ClothIcon clothIcon)
    {
        view.ShowText.gameObject.SetActive(true);
        var cloth = model.clothDic[clothIcon.whichOne];

        string whatwei;
        if(cloth.Type == CharacterType.Wen)
        {
            whatwei = "文";
        }
        else
        {
            whatwei = "武";
        }
        view.ShowText.text = string.Format("{0}，<<color=red>{1}</color>>防御<color=blue>{2}</color>(满级<color=blue>{3}</color>) {4}",cloth.Name,whatwei,cloth.Def/10.0f,cloth.Def/10.0f*2,cloth.ShowWord);
    }

    /// <summary>
    /// Same drop handling as AddWeapon, using the parity of the id to decide the fit.
    /// </summary>
    public void AddCloth(ClothIcon clothIcon)
    {
        if(model.step<=0)
        {
           Instantiate(view.NoStepShowOBJ,view.canvas);
           return;
        }
        Collider2D[] colliders = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        for (int i = 0; i < colliders.Length; i++)
        {
            if(colliders[i].GetComponent<Player>())
            {
                Player player = colliders[i].GetComponent<Player>();
                // Even ids fit Wu heroes and odd ids fit Wen, e.g. id 7 is Wen only. A fit
                // restarts cloth experience, recounts defense, raises OnClothChange and costs a
                // step.
                int whichType = clothIcon.whichOne%2; 
                if(player.characterDefine.Type == CharacterType.Wu &&whichType<1)
                {
                     player.clothDefine = model.GetCloth(clothIcon.whichOne);
                     player.clothDefine.cloth.character =player;
                     player.ClothSp.sprite = view.clothSprites[clothIcon.whichOne];
                     clothIcon.gameObject.SetActive(false);
                     SoundManager.instance.PlaySound(10);
                }
                else if(player.characterDefine.Type == CharacterType.Wen&&whichType>=1)
                {
                     player.clothDefine = model.GetCloth(clothIcon.whichOne);
                     player.clothDefine.cloth.character =player;
                     player.ClothSp.sprite = view.clothSprites[clothIcon.whichOne];
                     clothIcon.gameObject.SetActive(false);
                     SoundManager.instance.PlaySound(10);
                }
                else
                {
                    SoundManager.instance.PlaySound(11);
                    return;
                }
                player.clothExp = 0;
                view.ShowText.text = "";
                player.ReCountDef();
                if(player.OnClothChange!=null)
                {
                    player.OnClothChange();
                }
                model.step--;
                view.StepText.sprite = view.numSprites[model.step];
                return;
            }
        }
    }

    /// <summary>
    /// 马场
    /// </summary>
    public void OpenMaChang()
    {
        // One step to open, and each horse applied costs another in AddHorse.
        SoundManager.instance.PlaySound(0);
        if(model.step<=0)
        {
            Instantiate(view.NoStepShowOBJ,view.canvas);
            return;
        }
        model.step--;
        view.StepText.sprite = view.numSprites[model.step];

        ChangePanel("马场状态");
        // Each stall opens with chance 35 + year percent (36% at year 1, 95% at year 60). An open
        // stall is high tier (ids 3 and up) with chance year/5 percent in integer math, so none
        // through year 4 and 4% at year 20. Otherwise it holds id 0, 1 or 2 at 60/32/8%, and each
        // stall gets a quality rate of 0..3.
        int horselist = 0;
        for (int i = 0; i < view.horseIcon.Length; i++)
        {  
            int chance = Random.Range(0,100);
            int g = 35+model.whichYear;
            if(chance <g)
            {
                view.horseIcon[i].gameObject.SetActive(true);
            bool ishigh = false;
            if(Random.Range(0, 100) < model.whichYear/5)
            {
                ishigh = true;
            }
            int whichHorse;
            if(ishigh)
            {
                whichHorse = Random.Range(3, view.horseIconSprites.Count);
            }
            else
            {
                int chancehorsetype = Random.Range(0,100);
                {
                    if(chancehorsetype<60)
                    {
                        whichHorse = 0;
                    }
                    else if(chancehorsetype<92)
                    {
                        whichHorse = 1;
                    }
                    else
                    {
                        whichHorse = 2;
                    }             
                }              
            }
            view.horseIcon[i].whichOne = whichHorse;
            view.horseIcon[i].sp.sprite = view.horseIconSprites[whichHorse];
            view.horseIcon[i].rate = Random.Range(0, 4);
            horselist++;
            }
            else
            {
                view.horseIcon[i].gameObject.SetActive(false);
            }
        
        }
        // If no stall opened, one random stall is filled. Its check against 100 always passes, so
        // this fallback horse is high tier.
        if(horselist==0)
        {
            int whichone = Random.Range(0, view.horseIcon.Length);
            view.horseIcon[whichone].gameObject.SetActive(true);
            bool ishigh = false;
            if(Random.Range(0, 100) < 100)
            {
                ishigh = true;
            }
            int whichHorse;
            if(ishigh)
            {
                whichHorse = Random.Range(3, view.horseIconSprites.Count);
            }
            else
            {
                int chancehorsetype = Random.Range(0,100);
                {
                    if(chancehorsetype<60)
                    {
                        whichHorse = 0;
                    }
                    else if(chancehorsetype<92)
                    {
                        whichHorse = 1;
                    }
                    else
                    {
                        whichHorse = 2;
                    }             
                }              
            }
            view.horseIcon[whichone].whichOne = whichHorse;
            view.horseIcon[whichone].sp.sprite = view.horseIconSprites[whichHorse];
            view.horseIcon[whichone].rate = Random.Range(0, 4);
        }
        view.dowmPanel.SetActive(false);
        view.backButton.SetActive(true);
    }

    /// <summary>
    /// Rate 0..3 maps to the four quality words and adds 2 dodge per level; the full-level figure
    /// adds 5 more. Example: Dodge 4 at rate 2 shows 8 (full level 13).
    /// </summary>
    public void ShowHorse(HorseIcon horseIcon)
    {
        view.ShowText.gameObject.SetActive(true);
        string rate;
        if(horseIcon.rate == 0)
        {
            rate = "下品";
        }
        else if(horseIcon.rate == 1)
        {
            rate = "中品";
        }
        else if(horseIcon.rate == 2)
        {
            rate = "上品";
        }
        else
        {
            rate = "极品";
        }
        var horse = model.horseDic[horseIcon.whichOne];
        view.ShowText.text = string.Format("{4}{0}，闪避<color=blue>{1}</color>(满级<color=blue>{2}</color>) {3}",horse.Name,horse.Dodge+horseIcon.rate*2,horse.Dodge+5+horseIcon.rate*2,horse.ShowWord,rate);
    }

    /// <summary>
    /// Horses fit every hero, so there is no type check. The hero gets the horse, its rate and the
    /// tail sprite from the same id mapping LoadPlayer uses. Horse experience restarts at 0, and
    /// the step is charged after OnHorseChange.
    /// </summary>
    public void AddHorse(HorseIcon horseIcon)
    {
        if(model.step<=0)
        {
           Instantiate(view.NoStepShowOBJ,view.canvas);
           return;
        }
        Collider2D[] colliders = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        for (int i = 0; i < colliders.Length; i++)
        {
            if(colliders[i].GetComponent<Player>())
            {
                Player player = colliders[i].GetComponent<Player>();
                player.horseExp = 0; 
                if(player.HorsePanel.activeSelf == false)
                {
                    player.HorsePanel.SetActive(true);
                }
                player.horseRate = horseIcon.rate;
                player.horseDefine = model.GetHorse(horseIcon.whichOne);
                player.horseDefine.horse.character = player;
                player.HorseSp.sprite = view.horseSprites[horseIcon.whichOne];
                switch (horseIcon.whichOne)
                {
                    case 3:
                        player.HorseTailSp.sprite = view.horseTailSprites[1];
                        break;
                    case 7:
                        player.HorseTailSp.sprite = view.horseTailSprites[2];
                        break;
                    case 8:
                        player.HorseTailSp.sprite = view.horseTailSprites[3];
                        break;
                    case 9:
                        player.HorseTailSp.sprite = view.horseTailSprites[4];
                        break;
                    case 10:
                        player.HorseTailSp.sprite = view.horseTailSprites[5];
                        break;
                    case 11:
                        player.HorseTailSp.sprite = view.horseTailSprites[6];
                        break;
                    case 12:
                        player.HorseTailSp.sprite = view.horseTailSprites[7];
                        break;
                    case 13:
                        player.HorseTailSp.sprite = view.horseTailSprites[8];
                        break;
                    case 14:
                        player.HorseTailSp.sprite = view.horseTailSprites[9];
                        break;
                    default:
                        player.HorseTailSp.sprite = view.horseTailSprites[0];
                        break;
                }       
                horseIcon.gameObject.SetActive(false);
                view.ShowText.text = "";
                if(player.OnHorseChange!=null)
                {
                    player.OnHorseChange();
                }
                model.step--;
                SoundManager.instance.PlaySound(10);
                view.StepText.sprite = view.numSprites[model.step];
                return;
            }
        }
    }


    /// <summary>
    /// 道具店
    /// </summary>
    public void OpenDaoJuDian()
    {
        // One step to open; each item used costs another in AddItem.
        SoundManager.instance.PlaySound(0);
        if(model.step<=0)
        {
            Instantiate(view.NoStepShowOBJ,view.canvas);
            return;
        }
        model.step--;
        view.StepText.sprite = view.numSprites[model.step];

        ChangePanel("道具店状态");
        // Stock per slot: 90% a healing item (ids 0..3 at 50/30/15/5%), 6% an id from 4..9 and 4%
        // an id from 8..11, so ids 8 and 9 can come from either range.
        for (int i = 0; i < view.itemIcons.Length; i++)
        { 
            view.itemIcons[i].gameObject.SetActive(true);
           int chance = Random.Range(0,100);
            int whichItem ;
            if(chance<90)
            {
                int chance2 = Random.Range(0,100);
                if(chance2<50)
                     whichItem =0;
                else if(chance2<80)
                    whichItem =1;
                else if(chance2<95)
                    whichItem =2;
                else
                    whichItem =3;
            }
            else if(chance<96)
            {
                whichItem = Random.Range(4,10);
            }
            else
                whichItem = Random.Range(8,12);
            view.itemIcons[i].whichOne = whichItem;
            view.itemIcons[i].sp.sprite = view.itemSprites[whichItem];
        }
        view.dowmPanel.SetActive(false);
        view.backButton.SetActive(true);
    }

    /// <summary>
    /// Shows the text for item ids 0..11; any other id shows the text for id 0, matching AddItem's
    /// default heal of 5.
    /// </summary>
    public void ShowItem(ItemIcon itemIcon)
    {
        view.ShowText.gameObject.SetActive(true);
        switch (itemIcon.whichOne)
        {
            case 0:
                view.ShowText.text = string.Format("小金疮药，可恢复5点防御！");
                break;
            case 1:
                view.ShowText.text = string.Format("中金疮药，可恢复10点防御！");
                break;
            case 2:
                view.ShowText.text = string.Format("大金疮药，可恢复15点防御！");
                break;
            case 3:
                view.ShowText.text = string.Format("来自异世界的饮料，恢复全部防御！");
                break;
            case 4:
                view.ShowText.text = string.Format("阿伟的药片，角色基础攻击+0.5。");
                break;
            case 5:
                view.ShowText.text = string.Format("印度神丸，角色基础防御+1。");
                break;
            case 6:
                view.ShowText.text = string.Format("黑猫淘气八千文，角色变为<文>。");
                break;
            case 7:
                view.ShowText.text = string.Format("阿诺的哑铃，角色变为<武>。");
                break;
            case 8:
                view.ShowText.text = string.Format("马蹄铁，提升马匹的品质！");
                break;
            case 9:
                view.ShowText.text = string.Format("经验药水，角色的四维经验都上升一级！");
                break;
            case 10:
                view.ShowText.text = string.Format("一把小剪刀，这个用来做什么的呢？");
                break;
            case 11:
                view.ShowText.text = string.Format("咦？这是什么？");
                break;
            default:
                 view.ShowText.text = string.Format("小金疮药，可恢复5点防御！");
                break;
        }
    }

    /// <summary>
    /// Applies a dragged item to the hero under the cursor. Each case either applies its effect or
    /// sets useok false and shows a notice. A used item is consumed, costs a step and plays sound
    /// 10; a refused item plays sound 11 and stays.
    /// </summary>
    public void AddItem(ItemIcon itemIcon)
    {
        if(model.step<=0)
        {
           Instantiate(view.NoStepShowOBJ,view.canvas);
           return;
        }
        Collider2D[] colliders = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        for (int i = 0; i < colliders.Length; i++)
        {
            if(colliders[i].GetComponent<Player>())
            {
                Player player = colliders[i].GetComponent<Player>();

                bool useok = true;
                switch (itemIcon.whichOne)
                {
                    case 0:
                        // Healing items refuse a hero already at full defense and show a notice
                        // when the heal reaches the cap. The amounts are 5, 10, 15 and 99; 99 is
                        // for the item whose text promises a full refill.
                        if(player.ChickFullHp())
                        {
                            useok = false;
                            Instantiate(view.NoNeedShowOBJ,view.canvas);
                        }
                        else
                        {
                            player.Heal(5);
                            if(player.ChickFullHp())
                            {
                                Instantiate(view.FullHpShowOBJ,view.canvas);
                            }
                        }
                        break;
                    case 1:
                        if(player.ChickFullHp())
                        {
                            useok = false;
                            Instantiate(view.NoNeedShowOBJ,view.canvas);
                        }
                        else
                        {
                            player.Heal(10);
                            if(player.ChickFullHp())
                            {
                                Instantiate(view.FullHpShowOBJ,view.canvas);
                            }
                        }
                        break;
                    case 2:
                        if(player.ChickFullHp())
                        {
                            useok = false;
                            Instantiate(view.NoNeedShowOBJ,view.canvas);
                        }
                        else
                        {
                            player.Heal(15);
                            if(player.ChickFullHp())
                            {
                                Instantiate(view.FullHpShowOBJ,view.canvas);
                            }
                        }
                        break;
                    case 3:
                        if(player.ChickFullHp())
                        {
                            useok = false;
                            Instantiate(view.NoNeedShowOBJ,view.canvas);
                        }
                        else
                        {
                            player.Heal(99);
                            if(player.ChickFullHp())
                            {
                                Instantiate(view.FullHpShowOBJ,view.canvas);
                            }
                        }
                        break;
                    // Base Atk +10 and Def +10 are the "+0.5" and "+1" of the item texts under the
                    // Atk/20 and Def/10 conversions. Each is refused once ChickDefineAtk or
                    // ChickDefineDef reports the cap.
                    case 4:
                        if(player.ChickDefineAtk())
                        {
                            useok = false;
                            Instantiate(view.NoNeedShowOBJ,view.canvas);
                        }
                        else
                        {
                            player.characterDefine.Atk +=10;
                            player.ChickAtk();
                            if(player.ChickDefineAtk())
                            {
                                Instantiate(view.FullShuXingOBJ,view.canvas);
                            }
                        }
                        break;
                    case 5:
                        if(player.ChickDefineDef())
                        {
                            useok = false;
                            Instantiate(view.NoNeedShowOBJ,view.canvas);
                        }
                        else
                        {
                            player.characterDefine.Def +=10;
                            player.ChickDef();
                            if(player.ChickDefineDef())
                            {
                                Instantiate(view.FullShuXingOBJ,view.canvas);
                            }
                        }
                        break;
                    // The type-swap items refuse a hero that is already of the target type.
                    case 6:
                        if(player.characterDefine.Type == CharacterType.Wen)
                        {
                            useok = false;
                            Instantiate(view.WuXiaoOBJ,view.canvas);
                        }
                        else
                        {
                            player.characterDefine.Type = CharacterType.Wen;
                        }
                        break;
                    case 7:
                        if(player.characterDefine.Type == CharacterType.Wu)
                        {
                            useok = false;
                            Instantiate(view.WuXiaoOBJ,view.canvas);
                        }
                        else
                        {
                            player.characterDefine.Type = CharacterType.Wu;
                        }
                        break;
                    // Items 8 and 9 are never refused.
                    case 8:
                        player.AddHorseRate();
                        break;
                    case 9:
                        // Adds 100 to each of the four experience values, then calls BExpToExp and
                        // recounts so the new levels show at once.
                        player.AddExp(100);
                        player.AddHorseExp(100);
                        player.AddWeaponExp(100);
                        player.AddClothExp(100);
                        player.BExpToExp();
                        player.ReCountAtk();
                        player.ReCountDef();
                        break;
                    // Item 10 sets isCut with the same changes LoadPlayer restores, including the
                    // rename of the hero named "小爆哥" and its label. Item 11 needs a hero cut
                    // earlier and sets base stats to 100/100, which LoadPlayer restores through
                    // isKuiHua.
                    case 10:
                        if(player.characterDefine.CharacterSex == Sex.Woman)
                        {
                            useok = false;
                            Instantiate(view.WuXiaoOBJ,view.canvas);
                        }
                        else
                        {
                            player.isCut = true;
                            player.characterDefine.CharacterSex = Sex.Woman;
                            player.BodySp.sprite = view.womanSprite;
                            if(player.characterDefine.Name.Equals("小爆哥"))
                            {
                                foreach (Transform item in view.nameMon)
                                {
                                    if(item.gameObject.GetComponent<Text>().text.Equals("小爆哥"))
                                    {
                                        item.gameObject.GetComponent<Text>().text = "嘤嘤酱";
                                    }
                                }
                                player.characterDefine.Name = "嘤嘤酱";
                            }
                        }
                        break;
                    case 11:
                        if(player.isCut==false)
                        {
                            useok = false;
                            Instantiate(view.WuXiaoOBJ,view.canvas);
                        }
                        else
                        {
                            player.isKuiHua = true;
                            player.characterDefine.Atk = 100;
                            player.characterDefine.Def = 100;
                            player.ReCountAtk();
                            player.ReCountDef();
                        }
                        break;
                    default:
                        if(player.ChickFullHp())
                        {
                            useok = false;
                            Instantiate(view.NoNeedShowOBJ,view.canvas);
                        }
                        else
                        {
                            player.Heal(5);
                            if(player.ChickFullHp())
                            {
                                Instantiate(view.FullHpShowOBJ,view.canvas);
                            }
                        }
                        break;
                }
                if(useok)
                {
                    itemIcon.gameObject.SetActive(false);
                    model.step--;
                    view.StepText.sprite = view.numSprites[model.step];
                    SoundManager.instance.PlaySound(10);
                }
                else
                {
                    SoundManager.instance.PlaySound(11);
                }
                view.ShowText.text = "";
                return;
            }
        }
    }

    /// <summary>
    /// 开始战斗
    /// </summary>
    public void PrepareBattle()
    {
        // A battle cannot start with no heroes. At one step or fewer the run is lost; otherwise a
        // warning appears and the next-day panel closes.
        if(model.playerList.Count==0)
        {
            if(model.step<=1)
            {
                ShowLosePanel();
                return;
            }
            Instantiate(view.NoplayerWarn);
            CloseNextDayPanel();
            return;
        }
        // Clears loot, property panels and the selection before the fight.
        CleanWinAdd();
        model.gameState = "战斗状态";
        view.NextDayPanel.SetActive(false);
        if(model.isShowPropoty == true)
        {
              // Property panels are destroyed and the list is reset, the same as the toggle in
              // OnShowPropotyButtonDown.
              for (int i = model.propotyShowPanels.Count-1; i >=0 ; i--)
              {
                 Destroy(model.propotyShowPanels[i].gameObject);
              }
              model.propotyShowPanels = new List<PropotyShowPanel>();
              model.isShowPropoty = false; 
        }
        if(model.currentPlayer!=null)
        {
              model.currentPlayer = null;
              view.choseLine.gameObject.SetActive(false);

        }
        view.DownUImon.SetActive(false);
        view.upPanel.SetActive(false);
        // Both cursors start at the last index, so the first increment in PlayerBeforeAttack or
        // EnemyAttack wraps them to 0.
        model.whichPlayerAttack = model.playerList.Count-1 ;
        model.whichEnemyAttack = model.enemyList.Count-1 ;
        // A copy of the roster that survives removals in battle; RePlacePlayerAfterBattle and
        // ResetAfterBattle restore from it.
        model.playerDieList = new List<Player>();
        for (int i = 0; i < model.playerList.Count; i++)
        {
            model.playerDieList.Add(model.playerList[i]);
        }
        SetPlayer();
    }

    /// <summary>
    /// Puts each hero into battle mode, then starts the enemy arrival coroutine.
    /// </summary>
    public void SetPlayer()
    {
        for (int i = 0; i < model.playerList.Count; i++)
        {
             model.playerList[i].IntoBattle();
        } 
        StartCoroutine(CallingForEnemy());
    }

    /// <summary>
    /// Picks the enemy wave by year: above 59 six BOSS01, exactly 40 six BOSS02, otherwise a level
    /// from the table for the chosen difficulty. Boss waves play the warning and intro prefabs, add
    /// a boss every 0.5 s, then show view.bossView for 3.15 s. Every path ends with the start
    /// banner and, 1.1 s later, StartEquipment.
    /// </summary>
    public IEnumerator CallingForEnemy()
    {
        
        if(model.whichYear >59)
        {
            GameObject go = Resources.Load("BOSS/BOSSWarm") as GameObject;
            GameObject warm = Instantiate(go);
            yield return new WaitForSeconds(2.05f);
            Destroy(warm);
            GameObject go2 = Resources.Load("BOSS/BOSS01SHOW") as GameObject;
            GameObject show = Instantiate(go2);
            yield return new WaitForSeconds(1.0f);
            AddBoss("BOSS01");
            yield return new WaitForSeconds(0.5f);
            AddBoss("BOSS01");
            yield return new WaitForSeconds(0.5f);
            AddBoss("BOSS01");
            yield return new WaitForSeconds(0.5f);
            AddBoss("BOSS01");
            yield return new WaitForSeconds(0.5f);
            AddBoss("BOSS01");
            yield return new WaitForSeconds(0.5f);
            AddBoss("BOSS01");
            yield return new WaitForSeconds(0.5f);
            Destroy(show);
            // The boss card uses art index 0 here and 1 for BOSS02. It lists hero names in roster
            // order and hides unused name slots, so at most playerNames.Length names appear.
            view.bossView.gameObject.SetActive(true);
            view.bossView.BOSSHeadIMG.sprite = view.bossView.bossheadSp[0];
            view.bossView.BOSSNameIMG.sprite = view.bossView.bossnameSp[0];

            for (int i = 0; i < view.bossView.playerNames.Length; i++)
            {
                if(i<model.playerList.Count)
                {
                    view.bossView.playerNames[i].gameObject.SetActive(true);
                    view.bossView.playerNames[i].text = model.playerList[i].characterDefine.Name;
                }
                else
                {
                    view.bossView.playerNames[i].gameObject.SetActive(false);
                }
            }

            yield return new WaitForSeconds(3.15f);
            view.bossView.gameObject.SetActive(false);
        }
        else if(model.whichYear ==40)
        {
            GameObject go = Resources.Load("BOSS/BOSSWarm") as GameObject;
            GameObject warm = Instantiate(go);
            yield return new WaitForSeconds(2.05f);
            Destroy(warm);
            GameObject go2 = Resources.Load("BOSS/BOSS02SHOW") as GameObject;
            GameObject show = Instantiate(go2);
            yield return new WaitForSeconds(1.0f);
            AddBoss("BOSS02");
            yield return new WaitForSeconds(0.5f);
            AddBoss("BOSS02");
            yield return new WaitForSeconds(0.5f);
            AddBoss("BOSS02");
            yield return new WaitForSeconds(0.5f);
            AddBoss("BOSS02");
            yield return new WaitForSeconds(0.5f);
            AddBoss("BOSS02");
            yield return new WaitForSeconds(0.5f);
            AddBoss("BOSS02");
            yield return new WaitForSeconds(0.5f);
            Destroy(show);
            view.bossView.gameObject.SetActive(true);
            view.bossView.BOSSHeadIMG.sprite = view.bossView.bossheadSp[1];
            view.bossView.BOSSNameIMG.sprite = view.bossView.bossnameSp[1];
            for (int i = 0; i < view.bossView.playerNames.Length; i++)
            {
                if(i<model.playerList.Count)
                {
                    view.bossView.playerNames[i].gameObject.SetActive(true);
                    view.bossView.playerNames[i].text = model.playerList[i].characterDefine.Name;
                }
                else
                {
                    view.bossView.playerNames[i].gameObject.SetActive(false);
                }
            }
            yield return new WaitForSeconds(3.15f);
            view.bossView.gameObject.SetActive(false);
        }
        else
        {
            // The level comes from the table for the stored difficulty: exactly 1.2 uses GetShu,
            // exactly 1.35 uses GetWu, and anything else uses GetWei, each indexed by year − 1. A
            // missing key reads as 0 and so uses GetWei.
            weiDefine guanka = model.GetWei(model.whichYear-1);

            float hardlevel = PlayerPrefs.GetFloat("HardLevel");
            if(1.2f.Equals(hardlevel))
            {
                guanka = model.GetShu(model.whichYear-1);
            }
            else if(1.35f.Equals(hardlevel))
            {
                guanka = model.GetWu(model.whichYear-1);
            }
            // guanka.Num enemies come from the fixed slots one to five, 0.51 s apart; a Num above
            // 5 only adds waits. usedCharacter is cleared first, so only this level's ids are
            // marked.
            int enemyCount = guanka.Num;
            model.usedCharacter.Clear();
            for (int i = 0; i < enemyCount; i++)
            {
                switch (i)
                {
                    case 0:
                        AddWeiEnemy(guanka.one);
                        break;
                    case 1:
                        AddWeiEnemy(guanka.two);
                        break;
                    case 2:
                        AddWeiEnemy(guanka.three);
                        break;
                    case 3:
                        AddWeiEnemy(guanka.four);
                        break;
                    case 4:
                        AddWeiEnemy(guanka.five);
                        break;
                }
                yield return new WaitForSeconds(0.51f);
            }
            // One more enemy, with an id from 638 to 642, joins every ordinary level.
            AddWeiEnemy(Random.Range(638, 643));       
        }
        
        Instantiate(view.ShowStartBattle);
        yield return new WaitForSeconds(1.1f);
        StartCoroutine(StartEquipment());
    }

    /// <summary>
    /// Runs the opening hooks in a fixed order: every enemy equipment's OnStartBattle, then each
    /// hero's weapon, cloth and horse OnBeforeBattle, then their OnStartBattle, then ChoseStart.
    /// Each hook returns whether to pause 0.51 s for its effect and outputs an effect type. Every
    /// hero must have weaponDefine, clothDefine and horseDefine with their objects set.
    /// </summary>
    public IEnumerator StartEquipment()
    {
        for (int i = 0; i < model.enemyList.Count; i++)
        {
            for (int k = 0; k < model.enemyList[i].enemyEquips.Count; k++)
            {
                var s = model.enemyList[i].enemyEquips[k].OnStartBattle(out var type);
                ShowEnemyBuff(model.enemyList[i],null,type);
                if(s==true)
                    yield return new WaitForSeconds(0.51f);
            }
        }

        for (int i = 0; i < model.playerList.Count; i++)
        {
            // Weapon hooks get a random enemy as target before each phase, and the two phases pick
            // independently.
            var enemy = model.enemyList[Random.Range(0,model.enemyList.Count)];
            model.playerList[i].weaponDefine.weapon.enemy = enemy;
            if(model.playerList[i].weaponDefine.weapon.OnBeforeBattle(out var type))
                   yield return new WaitForSeconds(0.51f);

            if(model.playerList[i].clothDefine.cloth.OnBeforeBattle(out type))
                   yield return new WaitForSeconds(0.51f);
            
            if(model.playerList[i].horseDefine.horse.OnBeforeBattle(out type))
                   yield return new WaitForSeconds(0.51f);
        }

         for (int i = 0; i < model.playerList.Count; i++)
        {
            var enemy = model.enemyList[Random.Range(0,model.enemyList.Count)];
            model.playerList[i].weaponDefine.weapon.enemy = enemy;
           var s = model.playerList[i].weaponDefine.weapon.OnStartBattle(out var type2);
           ShowBuff(model.playerList[i],enemy,type2);
           if(s)
                   yield return new WaitForSeconds(0.51f);
           var k = model.playerList[i].clothDefine.cloth.OnStartBattle(out var type3);
           ShowBuff(model.playerList[i],enemy,type3);
           if(k)
                   yield return new WaitForSeconds(0.51f);
           var m = model.playerList[i].horseDefine.horse.OnStartBattle(out var type4);
           ShowBuff(model.playerList[i],enemy,type4);
           if(m)
                   yield return new WaitForSeconds(0.51f);
        }
        ChoseStart();
    }

    /// <summary>
    /// A coin flip picks the first turn: 1 starts with a hero attack and 0 with an enemy attack.
    /// </summary>
    public void ChoseStart()
    {
        int choseone = Random.Range(0,2);
        if(choseone==1)
        {
            StartCoroutine(PlayerBeforeAttack());
        }
        else
        {
            StartCoroutine(EnemyAttack());
        }
    }

    /// <summary>
    /// Picks the next turn from model.isPlayerAttack. Each turn sets this flag for the turn after
    /// it (PlayerBeforeAttack sets false, EnemyAttack sets true), so the sides alternate.
    /// </summary>
    public void ChoseBattle()
    {
        if(model.isPlayerAttack)
        {
            StartCoroutine(PlayerBeforeAttack());
        }
        else
        {
            StartCoroutine(EnemyAttack());
        }
    }

    /// <summary>
    /// A hero turn. The attack cursor advances round robin and wraps to 0 past the end, and a
    /// random enemy becomes the target. Weapon, cloth and horse OnStartAttack run, then the skill
    /// chain. Unless a skill cancels it, the weapon's AttackType picks the animation and JudgeHit
    /// follows 0.4 s later; a cancelled attack goes straight to ChickWin.
    /// </summary>
    public IEnumerator PlayerBeforeAttack()
    {
        model.isPlayerAttack = false;
        model.whichPlayerAttack++;
        if(model.whichPlayerAttack>model.playerList.Count-1)
        {
            model.whichPlayerAttack = 0;
        }
        Player player = model.playerList[model.whichPlayerAttack];
        model.whichEnemyInBattle = Random.Range(0, model.enemyList.Count);
        Enemy enemy = model.enemyList[model.whichEnemyInBattle];
        player.weaponDefine.weapon.enemy = enemy;
        // model.bAtk holds the damage of the current blow; JudgeCrit may change it before
        // enemy.Hurt reads it.
        model.bAtk = player.battleAtk;
       
        var s = player.weaponDefine.weapon.OnStartAttack(out var type2);
        ShowBuff(player,enemy,type2);
        if(s)
            yield return new WaitForSeconds(0.51f);
        var k = player.clothDefine.cloth.OnStartAttack(out var type3);
        ShowBuff(player,enemy,type3);
        if(k)
            yield return new WaitForSeconds(0.51f);
        var m = player.horseDefine.horse.OnStartAttack(out var type4);
        ShowBuff(player,enemy,type4);
        if(m)
            yield return new WaitForSeconds(0.51f);
        
        // OnUseSkill returns the seconds to wait for its effect (none when not positive), plus
        // diejia and isOFF; isOFF cancels the regular blow. The cloth skill runs only when the
        // weapon reports diejia true. The horse skill depends only on diejia2, which keeps its
        // default of true when the cloth skill did not run.
        var shouldshowskill = player.weaponDefine.weapon.OnUseSkill(enemy,out var diejia,out var isOFF);
        if(shouldshowskill>0)
        {
            yield return new WaitForSeconds(shouldshowskill);
        }
      
        var isOFF02 = false;
        var diejia2 = true;
        if(diejia)
        {
            var shouldshowskill2 = player.clothDefine.cloth.OnUseSkill(enemy, out diejia2, out isOFF02);
            if(shouldshowskill2 > 0)
            {
                yield return new WaitForSeconds(shouldshowskill2);
            }
        }

        var isOFF03 = false;
        var diejia3 = true;
        if (diejia2)
        {
            var shouldshowskill3 = player.horseDefine.horse.OnUseSkill(enemy, out diejia3, out isOFF03);
            if(shouldshowskill3 > 0)
            {
                yield return new WaitForSeconds(shouldshowskill3);
            }
        }
        // Any of the three isOFF flags skips the regular blow.
        if (!isOFF&&!isOFF02&&!isOFF03)
        {
            switch (player.weaponDefine.AttackType)
            {
                case AttackType.Melee:
                    player.AttackAction = () =>
                    {
                        player.MeleeAttack(enemy);
                    };
                    break;
                case AttackType.Range:
                    player.AttackAction = () =>
                    {
                        player.RangedAttack(enemy);
                    };
                    break;
                case AttackType.Magic:
                    player.AttackAction = () =>
                    {
                        player.MagicAttack(enemy);
                    };
                    break;
                default:
                    player.AttackAction = () =>
                    {
                        player.MeleeAttack(enemy);
                    };
                    break;
            }
            player.AttackAction();
            yield return new WaitForSeconds(0.4f);
            StartCoroutine(JudgeHit(player,enemy));
        }
        else
        {
            ChickWin(player);
        }
        

    }

    /// <summary>
    /// The hero hits when enemy.dodge − player.hit is below a roll of 0..99. Example: dodge 12
    /// against hit 10 gives 2, so rolls 0..2 miss and 3..99 hit, a 97% chance. A miss plays the
    /// enemy's dodge and goes to PlayerAfterAttack after 1 s.
    /// </summary>
    public IEnumerator JudgeHit(Player player,Enemy enemy)
    {
         int jihit = Random.Range(0,100);
         if(enemy.dodge-player.hit<jihit)
         {  
             StartCoroutine(JudgeCrit(player,enemy));
         }
         else
         {
            enemy.Dodge();
            yield return new WaitForSeconds(1.0f);
            StartCoroutine(PlayerAfterAttack(player));
         }
    }

    /// <summary>
    /// Resolves a blow that landed. A shield absorbs it and is removed. Otherwise the enemy's
    /// OnBeHit hooks run, then crit, weakness and a roster bonus set bAtk and the enemy takes the
    /// damage. The hero's OnHit hooks follow; on a kill, OnKill, every hero's OnPeopleDie and the
    /// enemy's OnDie run too, before ChickWin.
    /// </summary>
    public IEnumerator JudgeCrit(Player player,Enemy enemy)
    {
        if(enemy.isShield)
        {
            enemy.RemoveShield();
            yield return new WaitForSeconds(1.0f);
            StartCoroutine(PlayerAfterAttack(player));
        }
        else
        {
            for (int i = 0; i < enemy.enemyEquips.Count; i++)
            {
                var beHit = enemy.enemyEquips[i].OnBeHit(player,out var type);
                ShowEnemyBuff(enemy,player,type);
                if(beHit)
                    yield return new WaitForSeconds(0.51f);
            }
            // A crit happens when a roll of 0..99 is below player.crit, and always for a hero
            // named "小爆哥" or "嘤嘤酱". Crit damage is battleAtk × (1.5 + critadd), truncated, e.g. 20
            // × 1.7 = 34 with critadd 0.2.
            if(Random.Range(0, 100) < player.crit|| player.characterDefine.Name.Equals("小爆哥")||player.characterDefine.Name.Equals("嘤嘤酱"))
            {
                model.bAtk = (int)(player.battleAtk*(1.5f+player.critadd));
                var s2 = player.weaponDefine.weapon.OnCrit(out var critType1);
                ShowBuff(player,enemy,critType1);
                if(s2)
                     yield return new WaitForSeconds(0.51f);
                var k2 = player.clothDefine.cloth.OnCrit(out var critType2);
                ShowBuff(player,enemy,critType2);
                if(k2)
                     yield return new WaitForSeconds(0.51f);
                var m2 = player.horseDefine.horse.OnCrit(out var critType3);
                ShowBuff(player,enemy,critType3);
                if(m2)
                     yield return new WaitForSeconds(0.51f);
                Vector3 pointing = new Vector3(-1,1,0);
                GameObject.Instantiate(instance.view.BAOJiNum).transform.position = enemy.transform.position+pointing;
            }
            // This check and the roster check below each assign battleAtk × 1.5 to bAtk, replacing
            // whatever the lines above set, including a crit value built with critadd.
            if(enemy.isWeek==true)
            {
                model.bAtk =(int)( player.battleAtk*1.5f);
            }

            // Counts heroes bearing any of the names "刘备", "张飞" or "关羽"; the bonus applies only
            // when the count is exactly 3.
            int buffcount = 0;
            for (int i = 0; i < model.playerList.Count; i++)
            {
                if(model.playerList[i].characterDefine.Name.Equals("刘备")||model.playerList[i].characterDefine.Name.Equals("张飞")|| model.playerList[i].characterDefine.Name.Equals("关羽"))
                {
                    buffcount++;
                }
            }
            if(buffcount == 3)
            {
                model.bAtk = (int)(player.battleAtk*1.5f);
            }

            // Hurt returns whether the blow killed the enemy, and the kill hooks below depend on
            // it.
            var iskill = enemy.Hurt(model.bAtk);

            var s=player.weaponDefine.weapon.OnHit(out var type2);
            ShowBuff(player,enemy,type2);
            if(s)
                    yield return new WaitForSeconds(0.51f);
            var k=player.clothDefine.cloth.OnHit(out var type3);
            ShowBuff(player,enemy,type3);
            if(k)
                    yield return new WaitForSeconds(0.51f);
            var m=player.horseDefine.horse.OnHit(out var type4);
            ShowBuff(player,enemy,type4);
            if(m)
                    yield return new WaitForSeconds(0.51f);

            if(iskill)
            {
                var s4=player.weaponDefine.weapon.OnKill(out var type5);
                ShowBuff(player,enemy,type5);
                if(s4)
                    yield return new WaitForSeconds(0.51f);
                var k4=player.clothDefine.cloth.OnKill(out var type6);
                ShowBuff(player,enemy,type6);
                if(k4)
                yield return new WaitForSeconds(0.51f);
                var m4=player.horseDefine.horse.OnKill(out var type7);
                ShowBuff(player,enemy,type7);
                    if(m4)
                    yield return new WaitForSeconds(0.51f);
                for (int i = 0; i < model.playerList.Count; i++)
                {
                    var s3=model.playerList[i].weaponDefine.weapon.OnPeopleDie(out var type8);
                    ShowBuff(model.playerList[i],null,type8);
                    if(s3)
                            yield return new WaitForSeconds(0.51f);
                    var k3=model.playerList[i].clothDefine.cloth.OnPeopleDie(out var type9);
                    ShowBuff(model.playerList[i],null,type9);
                    if(k3)
                        yield return new WaitForSeconds(0.51f);
                    var m3=model.playerList[i].horseDefine.horse.OnPeopleDie(out var type10); 
                    ShowBuff(model.playerList[i],null,type10);
                    if(m3)
                        yield return new WaitForSeconds(0.51f);
                }

                for (int i = 0; i < enemy.enemyEquips.Count; i++)
                {
                    var onDie = enemy.enemyEquips[i].OnDie(out var type);
                    ShowEnemyBuff(enemy,player,type);
                    if(onDie)
                        yield return new WaitForSeconds(0.51f);
                }

                // hasKill feeds the final score in ShowLosePanel, and LoadPlayer restores it from
                // a save.
                model.hasKill++;
            }
            // ChickWin then chooses between AfterBattle and PlayerAfterAttack.
            yield return new WaitForSeconds(0.1f);

            ChickWin(player);
        }
    }

    /// <summary>
    /// Drops one weapon icon with the shop's weights but a high-tier chance of year/3.5 percent. It
    /// lands at a random point with x in −10.4..10.4 and y in 0.5..4.0, reached by one 0.6 s DOJump
    /// of height 6. The point is stored as Icon.originPlace and the object in model.winAddOBJ, so
    /// CleanWinAdd removes it later.
    /// </summary>
    public void WuqiAdd()
    {
        GameObject go = Instantiate(view.winAddIcons[1]);
        bool ishigh = false;
        if(Random.Range(0, 100) < model.whichYear/3.5f)
        {
            ishigh = true;
        }
        int whichWeapon;
        if(ishigh)
        {
            whichWeapon = Random.Range(18, view.weapenIconSprites.Count);
        }
        else
        {
            int chance = Random.Range(0,100);
            if(chance<60)
            {
                    whichWeapon = Random.Range(0, 6);
            }
            else if(chance<92)
            {
                whichWeapon = Random.Range(6, 12);
            }
            else
            {
                whichWeapon = Random.Range(12, 18);
            }              
        }
        var weaponIcom = go.GetComponent<WeaponIcom>(); 
        weaponIcom.whichOne = whichWeapon;
        weaponIcom.sp.sprite = view.weapenIconSprites[whichWeapon];
        float placex = Random.Range(-10.4f,10.4f);
        float placey = Random.Range(0.5f,4.0f);
        go.GetComponent<Icon>().originPlace = new Vector2(placex,placey);
        go.transform.DOJump( new Vector3(placex,placey,0.0f),6f,1,0.6f);
        SoundManager.instance.PlaySound(0);
        model.winAddOBJ.Add(go);
    }

    /// <summary>
    /// Cloth version of WuqiAdd, using the cloth shop's tiers and the same landing and tracking.
    /// </summary>
    public void YifuAdd()
    {
         GameObject go = Instantiate(view.winAddIcons[2]);
         bool ishigh = false;
        if(Random.Range(0, 100) < model.whichYear/3.5f)
        {
            ishigh = true;
        }
        int whichCloth ;
        if(ishigh)
        {
            whichCloth = Random.Range(6, view.clothIconSprites.Count);
        }
        else
        {
            int chance = Random.Range(0,100);
            if(chance<60)
            {
                    whichCloth = Random.Range(0, 2);
            }
            else if(chance<92)
            {
                whichCloth = Random.Range(2, 4);
            }
            else
            {
                whichCloth = Random.Range(4, 6);
            }              
        }
        var clothIcon = go.GetComponent<ClothIcon>(); 
        clothIcon.whichOne = whichCloth;
        clothIcon.sp.sprite = view.clothIconSprites[whichCloth];

        float placex = Random.Range(-10.4f,10.4f);
        float placey = Random.Range(0.5f,4.0f);
        go.GetComponent<Icon>().originPlace = new Vector2(placex,placey);
        go.transform.DOJump( new Vector3(placex,placey,0.0f),6f,1,0.6f);
        SoundManager.instance.PlaySound(0);
        model.winAddOBJ.Add(go);
    }

    /// <summary>
    /// Always drops horse id 14, with a random rate of 0..3.
    /// </summary>
    public void LongAdd()
    {
        GameObject go = Instantiate(view.winAddIcons[3]);
        int whichHorse = 14;
        var horseIcon = go.GetComponent<HorseIcon>(); 
        horseIcon.whichOne = whichHorse;
        horseIcon.sp.sprite = view.horseIconSprites[whichHorse];
        horseIcon.rate = Random.Range(0, 4);

        float placex = Random.Range(-10.4f,10.4f);
        float placey = Random.Range(0.5f,4.0f);
        go.GetComponent<Icon>().originPlace = new Vector2(placex,placey);
        go.transform.DOJump( new Vector3(placex,placey,0.0f),6f,1,0.6f);
        SoundManager.instance.PlaySound(0);
        model.winAddOBJ.Add(go);
    }

    /// <summary>
    /// Drops a high-tier weapon (id 18 and up) checked against wenwu through the "Type" field of
    /// model.weaponJsonData. With wenwu 1 a Wu weapon is replaced by id 21, and with wenwu 0 a Wen
    /// weapon by id 20.
    /// </summary>
    public void WuqiAdds()
    {
        GameObject go = Instantiate(view.winAddIcons[1]);
        int whichWeapon = Random.Range(18, view.weapenIconSprites.Count);
        if(wenwu==1&&(string)model.weaponJsonData[whichWeapon]["Type"]=="Wu")
        {
            whichWeapon = 21;
        }
        if(wenwu==0&&(string)model.weaponJsonData[whichWeapon]["Type"]=="Wen")
        {
            whichWeapon = 20;
        }
       
        var weaponIcom = go.GetComponent<WeaponIcom>(); 
        weaponIcom.whichOne = whichWeapon;
        weaponIcom.sp.sprite = view.weapenIconSprites[whichWeapon];

        float placex = Random.Range(-10.4f,10.4f);
        float placey = Random.Range(0.5f,4.0f);
        go.GetComponent<Icon>().originPlace = new Vector2(placex,placey);
        go.transform.DOJump( new Vector3(placex,placey,0.0f),6f,1,0.6f);
        SoundManager.instance.PlaySound(0);
        model.winAddOBJ.Add(go);
    }

    /// <summary>
    /// Cloth version of WuqiAdds: with wenwu 1 a Wu cloth becomes id 7, and with wenwu 0 a Wen
    /// cloth becomes id 8.
    /// </summary>
    public void YifuAdds()
    {
         GameObject go = Instantiate(view.winAddIcons[2]); 
        int whichCloth = Random.Range(6, view.clothIconSprites.Count);
         if(wenwu==1&&(string)model.clothJsonData[whichCloth]["Type"]=="Wu")
        {
            whichCloth = 7;
        }
        if(wenwu==0&&(string)model.clothJsonData[whichCloth]["Type"]=="Wen")
        {
            whichCloth = 8;
        }             
       
        var clothIcon = go.GetComponent<ClothIcon>(); 
        clothIcon.whichOne = whichCloth;
        clothIcon.sp.sprite = view.clothIconSprites[whichCloth];

        float placex = Random.Range(-10.4f,10.4f);
        float placey = Random.Range(0.5f,4.0f);
        go.GetComponent<Icon>().originPlace = new Vector2(placex,placey);
        go.transform.DOJump( new Vector3(placex,placey,0.0f),6f,1,0.6f);
        SoundManager.instance.PlaySound(0);
        model.winAddOBJ.Add(go);
    }

    /// <summary>
    /// Always drops a high-tier horse (id 3 and up) with a random rate.
    /// </summary>
    public void ShenmaAdd()
    {
        GameObject go = Instantiate(view.winAddIcons[3]);
       int whichHorse = Random.Range(3, view.horseIconSprites.Count);

        var horseIcon = go.GetComponent<HorseIcon>(); 
        horseIcon.whichOne = whichHorse;
        horseIcon.sp.sprite = view.horseIconSprites[whichHorse];
        horseIcon.rate = Random.Range(0, 4);

        float placex = Random.Range(-10.4f,10.4f);
        float placey = Random.Range(0.5f,4.0f);
        go.GetComponent<Icon>().originPlace = new Vector2(placex,placey);
        go.transform.DOJump( new Vector3(placex,placey,0.0f),6f,1,0.6f);
        SoundManager.instance.PlaySound(0);
        model.winAddOBJ.Add(go);
    }

    /// <summary>
    /// Horse drop with the stable's weights: high tier with chance year/5 percent in integer math,
    /// otherwise id 0, 1 or 2 at 60/32/8%.
    /// </summary>
    public void MaAdd()
    {
         GameObject go = Instantiate(view.winAddIcons[3]);
         bool ishigh = false;
            if(Random.Range(0, 100) < model.whichYear/5)
            {
                ishigh = true;
            }
            int whichHorse;
            if(ishigh)
            {
                whichHorse = Random.Range(3, view.horseIconSprites.Count);
            }
            else
            {
                int chancehorsetype = Random.Range(0,100);
                {
                    if(chancehorsetype<60)
                    {
                        whichHorse = 0;
                    }
                    else if(chancehorsetype<92)
                    {
                        whichHorse = 1;
                    }
                    else
                    {
                        whichHorse = 2;
                    }             
                }              
            }

        var horseIcon = go.GetComponent<HorseIcon>(); 
        horseIcon.whichOne = whichHorse;
        horseIcon.sp.sprite = view.horseIconSprites[whichHorse];
        horseIcon.rate = Random.Range(0, 4);

        float placex = Random.Range(-10.4f,10.4f);
        float placey = Random.Range(0.5f,4.0f);
        go.GetComponent<Icon>().originPlace = new Vector2(placex,placey);
        go.transform.DOJump( new Vector3(placex,placey,0.0f),6f,1,0.6f);
        SoundManager.instance.PlaySound(0);
        model.winAddOBJ.Add(go);
    }

    /// <summary>
    /// One random drop. A roll of 0..9 gives an item on 0..6 (70%), and a weapon on 7, a cloth on 8
    /// or a horse on 9 (10% each). Items split 60% heal ids 0..3 (50/30/15/5), 30% ids 4..9 and 10%
    /// ids 10..11, which differs from the item shop's split.
    /// </summary>
    public void ButtonAdd()
    {
        GameObject go;
        int chance = Random.Range(0,10);
        if(chance<7)
        {
            go = Instantiate(view.winAddIcons[0]);
            int b = Random.Range(0,100);
            int whichone;
            if(b<60)
            {
                int chance2 = Random.Range(0,100);
                if(chance2<50)
                        whichone =0;
                else if(chance2<80)
                        whichone =1;
                else if(chance2<95)
                        whichone =2;
                else
                        whichone =3;
            }
            else if(b<90)
            {
                    whichone = Random.Range(4,10);
            }
            else
            {
                    whichone = Random.Range(10,12);
            }
            var itemIcom = go.GetComponent<ItemIcon>(); 
            itemIcom.whichOne = whichone;
            itemIcom.sp.sprite = view.itemSprites[whichone];
        }
        else if(chance<8)
        {
            go = Instantiate(view.winAddIcons[1]);

            bool ishigh = false;
            if(Random.Range(0, 100) < model.whichYear/3.5f)
            {
                ishigh = true;
            }
            int whichWeapon;
            if(ishigh)
            {
                whichWeapon = Random.Range(18, view.weapenIconSprites.Count);
            }
            else
            {
                int chance3 = Random.Range(0,100);
                if(chance3<60)
                {
                     whichWeapon = Random.Range(0, 6);
                }
                else if(chance3<92)
                {
                    whichWeapon = Random.Range(6, 12);
                }
                else
                {
                    whichWeapon = Random.Range(12, 18);
                }              
            }
            var weaponIcom = go.GetComponent<WeaponIcom>(); 
            weaponIcom.whichOne = whichWeapon;
            weaponIcom.sp.sprite = view.weapenIconSprites[whichWeapon];
        }
        else if(chance<9)
        {
            go = Instantiate(view.winAddIcons[2]);
            bool ishigh = false;
            if(Random.Range(0, 100) < model.whichYear/3.5f)
            {
                ishigh = true;
            }
            int whichCloth ;
            if(ishigh)
            {
                whichCloth = Random.Range(6, view.clothIconSprites.Count);
            }
            else
            {
                int chance4 = Random.Range(0,100);
                if(chance4<60)
                {
                        whichCloth = Random.Range(0, 2);
                }
                else if(chance4<92)
                {
                    whichCloth = Random.Range(2, 4);
                }
                else
                {
                    whichCloth = Random.Range(4, 6);
                }              
            }
            var clothIcon = go.GetComponent<ClothIcon>(); 
            clothIcon.whichOne = whichCloth;
            clothIcon.sp.sprite = view.clothIconSprites[whichCloth];
        }
        else
        {
            go = Instantiate(view.winAddIcons[3]);
            bool ishigh = false;
            if(Random.Range(0, 100) < model.whichYear/5)
            {
                ishigh = true;
            }
            int whichHorse;
            if(ishigh)
            {
                whichHorse = Random.Range(3, view.horseIconSprites.Count);
            }
            else
            {
                int chancehorsetype = Random.Range(0,100);
                {
                    if(chancehorsetype<60)
                    {
                        whichHorse = 0;
                    }
                    else if(chancehorsetype<92)
                    {
                        whichHorse = 1;
                    }
                    else
                    {
                        whichHorse = 2;
                    }             
                }              
            }
            var horseIcon = go.GetComponent<HorseIcon>(); 
            horseIcon.whichOne = whichHorse;
            horseIcon.sp.sprite = view.horseIconSprites[whichHorse];
            horseIcon.rate = Random.Range(0, 4);
        }
        float placex = Random.Range(-10.4f,10.4f);
        float placey = Random.Range(0.5f,4.0f);
        go.GetComponent<Icon>().originPlace = new Vector2(placex,placey);
        go.transform.DOJump( new Vector3(placex,placey,0.0f),6f,1,0.6f);
        SoundManager.instance.PlaySound(0);
        model.winAddOBJ.Add(go);
    }

    /// <summary>
    /// Victory loot: 1 + min(year/3, 6) drops, e.g. 3 at year 7 and the maximum of 7 from year 18,
    /// rolled like ButtonAdd. Unlike the other drops, these land on a row at y = 2.5 and play sound
    /// 10.
    /// </summary>
    public void WinAdd()
    {
        int winaddcount = 1+Mathf.Min(model.whichYear/3,6);
        for (int i = 0; i < winaddcount; i++)
        {
            GameObject go;
            int chance = Random.Range(0,10);

            if(chance<7)
            {
                go = Instantiate(view.winAddIcons[0]);
                int b = Random.Range(0,100);
                int whichone;
                if(b<60)
                {
                    int chance2 = Random.Range(0,100);
                    if(chance2<50)
                            whichone =0;
                    else if(chance2<80)
                            whichone =1;
                    else if(chance2<95)
                            whichone =2;
                    else
                            whichone =3;
                }
                else if(b<90)
                {
                        whichone = Random.Range(4,10);
                }
                else
                {
                        whichone = Random.Range(10,12);
                }
                var itemIcom = go.GetComponent<ItemIcon>(); 
                itemIcom.whichOne = whichone;
                itemIcom.sp.sprite = view.itemSprites[whichone];
            }
            else if(chance<8)
            {
               go = Instantiate(view.winAddIcons[1]);

                bool ishigh = false;
                if(Random.Range(0, 100) < model.whichYear/3.5f)
                {
                    ishigh = true;
                }
                int whichWeapon;
                if(ishigh)
                {
                    whichWeapon = Random.Range(18, view.weapenIconSprites.Count);
                }
                else
                {
                    int chance3 = Random.Range(0,100);
                    if(chance3<60)
                    {
                        whichWeapon = Random.Range(0, 6);
                    }
                    else if(chance3<92)
                    {
                        whichWeapon = Random.Range(6, 12);
                    }
                    else
                    {
                        whichWeapon = Random.Range(12, 18);
                    }              
                }
                var weaponIcom = go.GetComponent<WeaponIcom>(); 
                weaponIcom.whichOne = whichWeapon;
                weaponIcom.sp.sprite = view.weapenIconSprites[whichWeapon];
            }
            else if(chance<9)
            {
                go = Instantiate(view.winAddIcons[2]);
                bool ishigh = false;
                if(Random.Range(0, 100) < model.whichYear/3.5f)
                {
                    ishigh = true;
                }
                int whichCloth ;
                if(ishigh)
                {
                    whichCloth = Random.Range(6, view.clothIconSprites.Count);
                }
                else
                {
                    int chance4 = Random.Range(0,100);
                    if(chance4<60)
                    {
                            whichCloth = Random.Range(0, 2);
                    }
                    else if(chance4<92)
                    {
                        whichCloth = Random.Range(2, 4);
                    }
                    else
                    {
                        whichCloth = Random.Range(4, 6);
                    }              
                }
                var clothIcon = go.GetComponent<ClothIcon>(); 
                clothIcon.whichOne = whichCloth;
                clothIcon.sp.sprite = view.clothIconSprites[whichCloth];
            }
            else
            {
                go = Instantiate(view.winAddIcons[3]);
                bool ishigh = false;
                if(Random.Range(0, 100) < model.whichYear/5)
                {
                    ishigh = true;
                }
                int whichHorse;
                if(ishigh)
                {
                    whichHorse = Random.Range(3, view.horseIconSprites.Count);
                }
                else
                {
                    int chancehorsetype = Random.Range(0,100);
                    {
                        if(chancehorsetype<60)
                        {
                            whichHorse = 0;
                        }
                        else if(chancehorsetype<92)
                        {
                            whichHorse = 1;
                        }
                        else
                        {
                            whichHorse = 2;
                        }             
                    }              
                }
                var horseIcon = go.GetComponent<HorseIcon>(); 
                horseIcon.whichOne = whichHorse;
                horseIcon.sp.sprite = view.horseIconSprites[whichHorse];
                horseIcon.rate = Random.Range(0, 4);
            }
            float space = 3;
            // winaddcount/2 is integer division, so x = (i − ⌊n/2⌋ + 0.5) × 3. With 3 drops the x
            // values are −1.5, 1.5 and 4.5; with 4 drops they are −4.5, −1.5, 1.5 and 4.5.
            float placex = (i-winaddcount/2+0.5f)*space;
            go.GetComponent<Icon>().originPlace = new Vector2(placex,2.5f);
            go.transform.DOJump( new Vector3(placex,2.5f,0.0f),6f,1,0.6f);
            SoundManager.instance.PlaySound(10);
            model.winAddOBJ.Add(go);
        }
    }

    /// <summary>
    /// Destroys every uncollected loot icon in model.winAddOBJ and empties the list. ChangePanel
    /// and PrepareBattle call it, so leftover loot disappears when a shop opens or the next battle
    /// starts.
    /// </summary>
    public void CleanWinAdd()
    {
        if(model.winAddOBJ.Count==0)
            return;
        for (int i = model.winAddOBJ.Count-1; i >=0; i--)
        {
            Destroy(model.winAddOBJ[i]);
        }
        model.winAddOBJ.Clear();
    }

    /// <summary>
    /// Ends a hero turn. After 0.65 s the weapon, cloth and horse OnAfterAttack hooks run. After
    /// another 0.65 s the attacker earns 5..14 exp, 10..24 weapon exp and 5..14 horse exp, and
    /// ChoseBattle starts the next turn.
    /// </summary>
    public IEnumerator PlayerAfterAttack(Player player)
    {
        yield return new WaitForSeconds(0.65f);
        var s = player.weaponDefine.weapon.OnAfterAttack(out var type2);
        ShowBuff(player,null,type2);
        if (s)
            yield return new WaitForSeconds(0.51f);
        var k = player.clothDefine.cloth.OnAfterAttack(out var type3);
        ShowBuff(player,null,type3);
        if (k)
            yield return new WaitForSeconds(0.51f);
        var m = player.horseDefine.horse.OnAfterAttack(out var type4);
        ShowBuff(player,null,type4);
        if (m)
            yield return new WaitForSeconds(0.51f);
        
        

        yield return new WaitForSeconds(0.65f);
        player.AddExp(Random.Range(5,15));
        player.AddWeaponExp(Random.Range(10,25));
        player.AddHorseExp(Random.Range(5,15));

        ChoseBattle();
    }

    /// <summary>
    /// An empty enemyList ends the battle with "普通状态" and AfterBattle; otherwise the hero's turn
    /// finishes through PlayerAfterAttack.
    /// </summary>
    public void ChickWin(Player player)
    {
        if(model.enemyList.Count==0)
        {
            model.gameState = "普通状态";
            StartCoroutine(AfterBattle());
            return;
        }
        else
        {
            StartCoroutine(PlayerAfterAttack(player));
        }
    }

    /// <summary>
    /// An enemy turn, mirroring PlayerBeforeAttack. The enemy cursor advances round robin and a
    /// random hero is the target. Each enemy equipment gets its attacker and target set, then runs
    /// OnStartAttack, then OnUseSkill. If any reports isOFF, the blow is cancelled and ChickLose
    /// follows; otherwise the attack plays and the dodge, shield or damage branch decides the
    /// outcome.
    /// </summary>
    public IEnumerator EnemyAttack()
    {
        
        yield return new WaitForSeconds(0.15f);
        model.isPlayerAttack = true;
        model.whichEnemyAttack++;
        if(model.whichEnemyAttack>model.enemyList.Count-1)
        {
            model.whichEnemyAttack = 0;
        }
        Enemy enemy = model.enemyList[model.whichEnemyAttack];
        model.whichPlayerInBattle = Random.Range(0, model.playerList.Count);
        Player player =  model.playerList[model.whichPlayerInBattle];
        
        for (int i = 0; i < enemy.enemyEquips.Count; i++)
        {
            enemy.enemyEquips[i].character = enemy;
            enemy.enemyEquips[i].enemy = player;
            var startAttack = enemy.enemyEquips[i].OnStartAttack(out var type);
            ShowEnemyBuff(enemy,player,type);
            if(startAttack)
            yield return new WaitForSeconds(0.51f);
        }
        
       

        // Unlike the hero chain, every enemy equipment's skill runs, and the diejia output is not
        // consulted here.
        var iscut = false;
        for (int i = 0; i < enemy.enemyEquips.Count; i++)
        {
            var shouldshowskill = enemy.enemyEquips[i].OnUseSkill(player,out var diejia,out var isOFF);
            if(shouldshowskill>0)
            {
                yield return new WaitForSeconds(shouldshowskill);
            }

            if(isOFF==true)
            {
                iscut = true;
            }
        }
       
        if(iscut==true)
        {
            ChickLose();
        }
        else
        {
            switch (enemy.attackType)
            {
                case AttackType.Melee:
                    enemy.AttackAction = () =>
                    {
                        enemy.MeleeAttack(player);
                    };
                    break;
                case AttackType.Range:
                    enemy.AttackAction = () =>
                    {
                        enemy.RangedAttack(player);
                    };
                    break;
                case AttackType.Magic:
                    enemy.AttackAction = () =>
                    {
                        enemy.MagicAttack(player);
                    };
                    break;
                default:
                    enemy.AttackAction = () =>
                    {
                        enemy.MeleeAttack(enemy);
                    };
                    break;
            }
            enemy.AttackAction();
            // The target earns 5..14 exp, 10..24 cloth exp and 5..14 horse exp before the hit is
            // decided, so it gains them even if it falls.
            player.AddExp(Random.Range(5,15));
            player.AddClothExp(Random.Range(10,25));
            player.AddHorseExp(Random.Range(5,15));
            yield return new WaitForSeconds(0.6f);
            int jihit = Random.Range(0,100);
            // A hero named "嘤嘤酱" gains 10 dodge on each enemy turn that targets it, and the gain
            // stays on player.dodge, so three such turns add 30.
            if(player.characterDefine.Name.Equals("嘤嘤酱"))
            {
                player.dodge+=10;
            }
            // The hero dodges when dodge − enemy.hit is greater than a roll of 0..99; dodge 20
            // against hit 11 gives 9, so rolls 0..8 dodge (9%). A dodge runs the hero's OnDodge
            // and the enemy's OnAfterAttack hooks, then ChoseBattle. A shield absorbs the blow
            // with no hooks.
            if(player.dodge-enemy.hit > jihit)
            {  
                player.Dodge();
                yield return new WaitForSeconds(1.0f);
                var s = player.weaponDefine.weapon.OnDodge(out var type2);
                ShowBuff(player,enemy,type2);
                if (s)
                    yield return new WaitForSeconds(0.51f);
                var k = player.clothDefine.cloth.OnDodge(out var type3);
                ShowBuff(player,enemy,type3);
                if (k)
                    yield return new WaitForSeconds(0.51f);
                var m = player.horseDefine.horse.OnDodge(out var type4);
                ShowBuff(player,enemy,type4);
                if (m)
                    yield return new WaitForSeconds(0.51f);
                for (int i = 0; i < enemy.enemyEquips.Count; i++)
                {
                    var afterAttack = enemy.enemyEquips[i].OnAfterAttack(out var type);
                    ShowEnemyBuff(enemy,player,type);
                    if(afterAttack)
                        yield return new WaitForSeconds(0.51f);
                }
                
                ChoseBattle();
            }
            else if(player.isShield)
            {
                yield return new WaitForSeconds(0.6f);
                player.RemoveShield();
                ChoseBattle();
            }
            else
            {
                // An enemy crit needs a roll of 0..199 plus player.beCrit to be below 10. With
                // beCrit 0 that is 5%, and a beCrit of 10 or more rules crits out. Crit damage is
                // battleAtk × 1.5, truncated.
                model.bAtk = enemy.battleAtk;
                if(Random.Range(0,200)+player.beCrit<10)
                {
                    model.bAtk =(int)( enemy.battleAtk*1.5f);
                    Vector3 pointing = new Vector3(-1,1,0);
                    GameObject.Instantiate(instance.view.BAOJiNum).transform.position = player.transform.position+pointing;
                } 

                var s = player.weaponDefine.weapon.OnBeHit(enemy,out var type2);
                ShowBuff(player,enemy,type2);
                if(s)
                     yield return new WaitForSeconds(0.51f);
                var k = player.clothDefine.cloth.OnBeHit(enemy,out var type3);
                ShowBuff(player,enemy,type3);
                if(k)
                     yield return new WaitForSeconds(0.51f);
                var m = player.horseDefine.horse.OnBeHit(enemy,out var type4);
                ShowBuff(player,enemy,type4);
                if(m)
                     yield return new WaitForSeconds(0.51f);

                // Hurt returns true when the hero falls, and the hero's OnDie hooks then run.
                if(player.Hurt(model.bAtk))
                {
                    var s2 = player.weaponDefine.weapon.OnDie(out var type5);
                    ShowBuff(player,null,type5);
                    if(s2)
                        yield return new WaitForSeconds(0.51f);
                    var k2 = player.clothDefine.cloth.OnDie(out var type6);
                    ShowBuff(player,null,type6);
                    if(k2)
                        yield return new WaitForSeconds(0.51f);
                    var m2 = player.horseDefine.horse.OnDie(out var type7);
                    ShowBuff(player,null,type7);
                    if(m2)
                        yield return new WaitForSeconds(0.51f);
                    // When the fallen hero sat at or before the attack cursor (the hero who attacked
                    // last), the cursor steps back by one. Once the list closes the gap, the hero
                    // who was due next still attacks next.
                    if(model.whichPlayerInBattle<=model.whichPlayerAttack)
                    {
                        model.whichPlayerAttack--;
                    }
                }
                yield return new WaitForSeconds(0.6f);
                for (int i = 0; i < enemy.enemyEquips.Count; i++)
                {
                    var afterAttack = enemy.enemyEquips[i].OnAfterAttack(out var type);
                    ShowEnemyBuff(enemy,player,type);
                    if(afterAttack)
                        yield return new WaitForSeconds(0.51f);
                }
                
                // ChickLose either ends the run or passes the turn on. The dodge and shield
                // branches skip it because no hero can fall there.
                ChickLose();
            }
        }
          
    }

    /// <summary>
    /// An empty playerList loses the run through ShowLosePanel; otherwise the next turn starts.
    /// </summary>
    public void ChickLose()
    {
        if(model.playerList.Count==0)
        {
            ShowLosePanel();
            return;
        }
        else
        {
            ChoseBattle();
        }
    }

    /// <summary>
    /// 战斗结束
    /// </summary>
    public IEnumerator AfterBattle()
    {
        // Loot drops first. Then each surviving hero's weapon, cloth and horse OnEndBattle hooks
        // run with 0.51 s pauses and the win banner shows. The main camera returns to (0, 0, −10),
        // and after 2 s ResetAfterBattle restores the roster.
        WinAdd();
        for (int i = 0; i < model.playerList.Count; i++)
        {
            var equip = model.playerList[i].weaponDefine;
            var s = equip.weapon.OnEndBattle(out var type);
            ShowBuff(model.playerList[i],null,type);
            if (s)
            {
                yield return new WaitForSeconds(0.51f);
                Debug.Log(1);
            }
            var k = model.playerList[i].clothDefine.cloth.OnEndBattle(out var type2);
            ShowBuff(model.playerList[i],null,type2);
            if (k)
            {
                yield return new WaitForSeconds(0.51f);
                Debug.Log(2);
            }
            var m = model.playerList[i].horseDefine.horse.OnEndBattle(out var type3);
            ShowBuff(model.playerList[i],null,type3);
            if (m)
            {
                yield return new WaitForSeconds(0.51f);
                Debug.Log(3);
            }
        }
       
        
        Instantiate(view.ShowWinBattle);
        Camera.main.transform.position = new Vector3(0,0,-10);
        yield return new WaitForSeconds(2.0f);
        ResetAfterBattle();
    }

    /// <summary>
    /// Strips shields from everyone in the battle copy, fallen heroes included, before
    /// RePlacePlayerAfterBattle brings them all back.
    /// </summary>
    public void ResetAfterBattle()
    {
        for (int i = 0; i < model.playerDieList.Count; i++)
        {
            model.playerDieList[i].RemoveShield();
        }

        StartCoroutine(RePlacePlayerAfterBattle());
    }

    /// <summary>
    /// Maps a hero-side hook's effect type to visuals: 1 buffs the given hero, 2 buffs every hero,
    /// 3 debuffs the given enemy, 4 debuffs every enemy, and 5 does both with a single sound. Any
    /// other type, including 0, shows nothing. Null characters are skipped for types 1, 3 and 5.
    /// </summary>
    public void ShowBuff(Character player,Character ememy,int type)
    {
        switch (type)
        {
            case 1:
                if(player!=null)
                {
                    SoundManager.instance.PlaySound(7);
                    GameObject.Instantiate(view.buff).transform.position = player.transform.position;
                }
                break;
            case 2:
                 for (int i = 0; i < model.playerList.Count; i++)
                {
                    SoundManager.instance.PlaySound(7);
                    GameObject.Instantiate(view.buff).transform.position = model.playerList[i].transform.position;
                }
                break;
            case 3:
                if(ememy!=null)
                {
                    SoundManager.instance.PlaySound(8);
                    GameObject.Instantiate(view.neff).transform.position = ememy.transform.position;
                }
                break;
            case 4:
                for (int i = 0; i < model.enemyList.Count; i++)
                {
                    SoundManager.instance.PlaySound(8);
                    GameObject.Instantiate(view.neff).transform.position = model.enemyList[i].transform.position ; 
                }
                break;
            case 5:
                if(player!=null)
                {
                    GameObject.Instantiate(view.buff).transform.position = player.transform.position;
                }
                if(ememy!=null)
                {
                    GameObject.Instantiate(view.neff).transform.position = ememy.transform.position;
                }
                SoundManager.instance.PlaySound(7);
                break;
            default:
                break;
        }
         
    }

    /// <summary>
    /// Same codes seen from the enemy side: 2 buffs every enemy and 4 debuffs every hero. There is
    /// no case 5, so that type shows nothing here.
    /// </summary>
    public void ShowEnemyBuff(Character player,Character ememy,int type)
    {
        switch (type)
        {
            case 1:
                if(player!=null)
                {
                    SoundManager.instance.PlaySound(7);
                    GameObject.Instantiate(view.buff).transform.position = player.transform.position;
                }
                break;
            case 2:
                 for (int i = 0; i < model.enemyList.Count; i++)
                {
                    SoundManager.instance.PlaySound(7);
                    GameObject.Instantiate(view.buff).transform.position = model.enemyList[i].transform.position;
                }
                break;
            case 3:
                if(ememy!=null)
                {
                    SoundManager.instance.PlaySound(8);
                    GameObject.Instantiate(view.neff).transform.position = ememy.transform.position;
                }
                break;
            case 4:
                for (int i = 0; i < model.playerList.Count; i++)
                {
                    SoundManager.instance.PlaySound(8);
                    GameObject.Instantiate(view.neff).transform.position = model.playerList[i].transform.position ; 
                }
                break;
        }
    }

    /// <summary>
    /// Wrapper that lets non-coroutine callers start CallForDragon on this component.
    /// </summary>
    public void CallDragon(Character player)
    {
        StartCoroutine(CallForDragon(player));
    }

    /// <summary>
    /// Moves the caster to the center over 0.3 s and plays view.ZhaoHuan. After 1 s it spawns the
    /// "Dragon" resource and puts the caster back. 8 s later each enemy loses its shield or takes
    /// 99 damage.
    /// </summary>
    public IEnumerator CallForDragon(Character player)
    {
        var place = player.transform.position;
        player.transform.DOMove(Vector3.zero,0.3f);
        yield return new WaitForSeconds(0.3f);
        GameObject.Instantiate(view.ZhaoHuan);
        yield return new WaitForSeconds(1.0f);
        GameObject.Instantiate(Resources.Load("Dragon"));
        player.transform.position = place;
        yield return new WaitForSeconds(8.0f);
        // The loop runs backward, so an enemy that leaves enemyList when hurt does not shift the
        // ones still to be visited.
        for (int i = model.enemyList.Count-1; i >=0; i--)
        {
            if(model.enemyList[i].isShield)
            {
                model.enemyList[i].RemoveShield();
            }
            else
            {
                 model.enemyList[i].Hurt(99);
            }
        }     
    }

    public void CallFire(Character player)
    {
        StartCoroutine(CallForFire(player));
    }

    /// <summary>
    /// Plays a fire effect on every enemy. After 0.8 s each enemy loses its shield or takes the
    /// caster's battleAtk plus −2..2; a caster with 15 deals 13 to 17.
    /// </summary>
    public IEnumerator CallForFire(Character player)
    {
        var place = player.transform.position;
        player.transform.DOMove(Vector3.zero,0.3f);
        yield return new WaitForSeconds(0.3f);
       
        for (int i = model.enemyList.Count-1; i >=0; i--)
        {
            GameObject.Instantiate(view.fireSkill).transform.position = model.enemyList[i].transform.position;
        }
        SoundManager.instance.PlaySound(3);
        player.transform.position = place;
        yield return new WaitForSeconds(0.8f);
        for (int i = model.enemyList.Count-1; i >=0; i--)
        {
            if(model.enemyList[i].isShield)
            {
                model.enemyList[i].RemoveShield();
            }
            else
            {
                 model.enemyList[i].Hurt(player.battleAtk+Random.Range(-2, 3));
            }
        }    
    }

    public void NuTao(Character player,Character enemy)
    {
        StartCoroutine(CallForNuTao(player,enemy));
    }

    /// <summary>
    /// Dashes toward a point just above the center and back; then every enemy loses its shield or
    /// takes 1 damage.
    /// </summary>
    public IEnumerator CallForNuTao(Character player,Character enemy)
    {
        var place = player.transform.position;
        player.transform.DOMove(Vector3.zero+Vector3.up,0.3f);
        yield return new WaitForSeconds(0.35f);
        player.transform.position = place;
        for (int i = model.enemyList.Count-1; i >=0; i--)
        {
            if(model.enemyList[i].isShield)
            {
                model.enemyList[i].RemoveShield();
            }
            else
            {
                 model.enemyList[i].Hurt(1);
            }
        }    
    }

    /// <summary>
    /// Hides view.shenqitishi first, as ChangePanel and OpenNextDayPanel do.
    /// </summary>
    public void OpenComfig()
    {
        view.shenqitishi.SetActive(false);
        SoundManager.instance.PlaySound(0);
        view.ComfigPanel.SetActive(true);
    }

    public void CloseComfig()
    {
        SoundManager.instance.PlaySound(0);
        view.ComfigPanel.SetActive(false);
    }

    /// <summary>
    /// Toggles music between 1 and 0 in PlayerPrefs. Only exactly 1 counts as on here, and Start
    /// has already rewritten the stored value to 0 or 1. A missing key is treated as on and
    /// switched off.
    /// </summary>
    public void SetBGM()
    {
        SoundManager.instance.PlaySound(0);
        if(PlayerPrefs.HasKey("音乐"))
        {
            if(PlayerPrefs.GetInt("音乐")==1)
            {
                PlayerPrefs.SetInt("音乐",0);
                SoundManager.instance.BGMAS.Stop();
                view.soundImg[0].sprite = view.openClose[0];

            }
            else
            {
                PlayerPrefs.SetInt("音乐",1);
                SoundManager.instance.BGMAS.Play();
                view.soundImg[0].sprite = view.openClose[1];
            }
            
        }
        else
        {
            PlayerPrefs.SetInt("音乐",0);
            SoundManager.instance.BGMAS.Stop();
            view.soundImg[0].sprite = view.openClose[0];
        }
        
    }

    /// <summary>
    /// Toggles effect sounds the same way, muting with normalAS.volume 0 and unmuting at 0.8.
    /// </summary>
    public void SetSound()
    {
        SoundManager.instance.PlaySound(0);
        if(PlayerPrefs.HasKey("音效"))
        {
            if(PlayerPrefs.GetInt("音效")==1)
            {
                PlayerPrefs.SetInt("音效",0);
                SoundManager.instance.normalAS.volume = 0.0f;
                view.soundImg[1].sprite = view.openClose[0];

            }
            else
            {
                PlayerPrefs.SetInt("音效",1);
                SoundManager.instance.normalAS.volume =0.8f;
                view.soundImg[1].sprite = view.openClose[1];
            }
        }
        else
        {
            PlayerPrefs.SetInt("音效",0);
            SoundManager.instance.normalAS.volume = 0.0f;
            view.soundImg[1].sprite = view.openClose[0];
        }
    }

    public void OpenMap()
    {
        SoundManager.instance.PlaySound(0);
        view.MapPanel.SetActive(true);
    }

    public void CloseMap()
    {
        SoundManager.instance.PlaySound(0);
        view.MapPanel.SetActive(false);
    }

    /// <summary>
    /// Ends the run. The side name comes from the stored difficulty: 1.2 gives "蜀国", 1.35 gives
    /// "东吴", anything else "魏国". It reports year − 1 years and model.hasKill kills, and picks the
    /// rating by thresholds 5, 10, 20, 30, 45, 50 and 60, e.g. losing in year 12 reports 11 years
    /// under the below-20 rating. Above 60 it shows the completion text; then ClearData and
    /// SetChengJiu run.
    /// </summary>
    public void ShowLosePanel()
    {
        string guoname = "魏国";
        float chose = PlayerPrefs.GetFloat("HardLevel");
        if(chose== 1.2f)
        {
            guoname = "蜀国";
        }
        else if(chose== 1.35f)
        {
            guoname = "东吴";
        }
        view.losePanel.SetActive(true);
        view.LiShiText.text = string.Format(guoname+"历时{0}年,共击败{1}个敌人。", model.whichYear - 1, model.hasKill);
        if (model.whichYear < 5)
        {
            view.PingJiaText.text = string.Format("评分:<color=blue>少年，你这也太短了吧！</color>");
        }
        else if (model.whichYear < 10)
        {
            view.PingJiaText.text = string.Format("评分:<color=blue>不行啊，少年！</color>");
        }
        else if (model.whichYear < 20)
        {
            view.PingJiaText.text = string.Format("评分:<color=blue>哎！还是稍微短了点！</color>");
        }
        else if (model.whichYear < 30)
        {
            view.PingJiaText.text = string.Format("评分:<color=blue>大多数人都是倒在这个地方！</color>");
        }
        else if (model.whichYear < 45)
        {
            view.PingJiaText.text = string.Format("评分:<color=blue>已经很不错了，再加把油！</color>");
        }
        else if (model.whichYear < 50)
        {
            view.PingJiaText.text = string.Format("评分:<color=blue>在坚持一下下就胜利啦！</color>");
        }
        else if (model.whichYear <= 60)
        {
            view.PingJiaText.text = string.Format("评分:<color=blue>大吉大利，晚上吃鸡！</color>");
        }
        else
        {
            view.PingJiaText.text = string.Format("<color=blue>恭喜你顺利通关此版本！关注蓝色狂想工作室后续开发，敬请期待！</color>");
        }
        model.ClearData();
        model.SetChengJiu();
    }

    /// <summary>
    /// Fades the cover image to black over 1 s, then loads scene 2 without saving.
    /// </summary>
    public void EixtGameButton()
    {
        SoundManager.instance.PlaySound(0);
       view.BGSHow.GetComponent<Image>().DOColor(Color.black, 1.0f).SetEase(Ease.Linear).OnComplete(() =>
       {
           SceneManager.LoadScene(2);
       });
    }

    /// <summary>
    /// Saves first, then does the same fade to scene 2.
    /// </summary>
    public void EixtWithSave()
    {
        SoundManager.instance.PlaySound(0);
        model.SaveData();
       view.BGSHow.GetComponent<Image>().DOColor(Color.black, 1.0f).SetEase(Ease.Linear).OnComplete(() =>
       {
           SceneManager.LoadScene(2);
       });
    }

    /// <summary>
    /// Same fade, but loads scene 3.
    /// </summary>
    public void ReplayerButton()
    {
        SoundManager.instance.PlaySound(0);
       view.BGSHow.GetComponent<Image>().DOColor(Color.black, 1.0f).SetEase(Ease.Linear).OnComplete(() =>
       {
           SceneManager.LoadScene(3);
       });
    }

    /// <summary>
    /// Toggles the global Time.timeScale between 1 and 1.65. Every WaitForSeconds in the battle
    /// coroutines scales with it, so a 0.51 s pause takes about 0.31 s of real time.
    /// </summary>
    public void AddSpeedButtonDown()
    {
         SoundManager.instance.PlaySound(0);
        if(model.isAddSpeed)
        {
            Time.timeScale =1.0f;
            view.addSpeddButtonImg.sprite = view.openClose[0];
            model.isAddSpeed = false;
        }
        else
        {
           Time.timeScale =1.65f;
           view.addSpeddButtonImg.sprite = view.openClose[1];
           model.isAddSpeed = true;
        }
    }

    public void LieDI(Character player,Character enemy)
    {
        StartCoroutine(IELieDi(player,enemy));
    }

    /// <summary>
    /// Dashes the attacker to the target, snaps back after 0.45 s, and hits the target and its
    /// neighbors by placeInList. With three enemies, target 0 hits indexes 1 and 0, and target 2
    /// hits 2 and 1. Each loses its shield or takes battleAtk − 2 to battleAtk, from
    /// Random.Range(−2, 1).
    /// </summary>
    public IEnumerator IELieDi(Character player,Character enemy)
    {
        var place = player.transform.position;
        player.transform.DOMove(enemy.transform.position,0.4f);
        yield return new WaitForSeconds(0.45f);
        SoundManager.instance.PlaySound(3);
        player.transform.position = place;
        var whichone = enemy.placeInList;
        List<int> attacklist = new List<int>();
        if(whichone-1>=0)
        {
             attacklist.Add(whichone-1);
        }
        attacklist.Add(whichone);
        if(whichone+1<model.enemyList.Count)
        {
             attacklist.Add(whichone+1);
        }

        for (int i = attacklist.Count-1; i >= 0; i--)
        {
            if(model.enemyList[attacklist[i]].isShield)
            {
                model.enemyList[attacklist[i]].RemoveShield();
            }
            else
            {
                 model.enemyList[attacklist[i]].Hurt(player.battleAtk+Random.Range(-2,1));
            }
        }     
    }

    public void FenLie(Character player,Character enemy)
    {
        StartCoroutine(IEFenLie(player,enemy));
    }

    /// <summary>
    /// The same splash aimed at the hero side. enemy.placeInList indexes playerList, so the target
    /// must be a hero; neighbors are checked against playerList.Count, and damage is battleAtk
    /// −2..+2.
    /// </summary>
    public IEnumerator IEFenLie(Character player,Character enemy)
    {
        var place = player.transform.position;
        player.transform.DOMove(enemy.transform.position,0.4f);
        yield return new WaitForSeconds(0.45f);
        SoundManager.instance.PlaySound(3);
        player.transform.position = place; 
        var whichone = enemy.placeInList;
        List<int> attacklist = new List<int>();
        if(whichone-1>=0)
        {
             attacklist.Add(whichone-1);
        }
        attacklist.Add(whichone);
        if(whichone+1<model.playerList.Count)
        {
             attacklist.Add(whichone+1);
        }

        for (int i = attacklist.Count-1; i >= 0; i--)
        {
            if(model.playerList[attacklist[i]].isShield)
            {
                model.playerList[attacklist[i]].RemoveShield();
            }
            else
            {
                 model.playerList[attacklist[i]].Hurt(player.battleAtk+Random.Range(-2,3));
            }
        }    
    }

    /// <summary>
    /// Parents the "BOSS/Wing" prefab to the character at its position and returns it, so the wing
    /// follows the character and is destroyed with it.
    /// </summary>
    public GameObject AddWing(Character character)
    {
        GameObject go = Instantiate(Resources.Load("BOSS/Wing")as GameObject,character.transform);
        go.transform.position = character.transform.position;
        return go;
    }

    public void ZhaoLei(Character player,Character enemy)
    {
        StartCoroutine(IEZhaoLei(player,enemy));
    }

    /// <summary>
    /// Moves the caster to the center and back. Then, for every hero, it plays view.magicAttack one
    /// unit to the hero's right and either strips its shield or deals 5..10 damage.
    /// </summary>
    public IEnumerator IEZhaoLei(Character player,Character enemy)
    {
        var place = player.transform.position;
        player.transform.DOMove(Vector3.zero,0.4f);
        yield return new WaitForSeconds(0.45f);
        SoundManager.instance.PlaySound(3);
        player.transform.position = place;

        for (int i = model.playerList.Count-1; i>=0; i--)
        {
            Instantiate(instance.view.magicAttack).transform.position = model.playerList[i].transform.position+Vector3.right;
            if(model.playerList[i].isShield)
            {
                model.playerList[i].RemoveShield();
            }
            else
            {
                 model.playerList[i].Hurt(Random.Range(5,11));
            }
        }

 
    }
}
