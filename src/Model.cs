using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// State of the current run, the data tables loaded from Resources, and the save.
/// </summary>
public class Model : MonoBehaviour
{
    public List<Player> playerList = new List<Player>();
    public List<Enemy> enemyList = new List<Enemy>();
    public List<Player> playerDieList = new List<Player>();
    public List<GameObject> winAddOBJ = new List<GameObject>();
    public List<int> myCharacter = new List<int>();
    public List<int> usedCharacter = new List<int>();
    public List<PropotyShowPanel> propotyShowPanels = new List<PropotyShowPanel>();

    public int whichYear = 1;
    public int step = 5;//year+4
    public int hasKill;
    public int bAtk;
    public string gameState = "普通状态";
    public Player currentPlayer;
    public JiuGuanPeople currentJiuGuanPeople;
    public int whichPlayerAttack;
    public int whichEnemyAttack;
    public int whichPlayerInBattle;
    public int whichEnemyInBattle;
    public bool isPlayerAttack;
    public bool isShowPropoty;
    public bool isAddSpeed;

    public CharacterDefine[] characterDic;
    public WeaponDefine[] weaponDic;
    public ClothDefine[] clothDic;
    public HorseDefine[] horseDic;
    public JsonData weaponJsonData;
    public JsonData clothJsonData;

    weiDefine[] weiDic;
    weiDefine[] shuDic;
    weiDefine[] wuDic;

    void Awake()
    {
        // In every table a row's ID is its index.
        JsonData characterJsonData = LoadJson("characters");
        characterDic = new CharacterDefine[characterJsonData.Count];
        for (int i = 0; i < characterDic.Length; i++)
        {
            JsonData row = characterJsonData[i];
            characterDic[i] = new CharacterDefine();
            characterDic[i].ID = i;
            characterDic[i].Name = (string)row["Name"];
            characterDic[i].Atk = (int)row["Atk"];
            characterDic[i].Def = (int)row["Def"];
            characterDic[i].Type = (CharacterType)Enum.Parse(typeof(CharacterType), (string)row["Type"]);
            characterDic[i].CharacterSex = (Sex)Enum.Parse(typeof(Sex), (string)row["CharacterSex"]);
        }

        weaponJsonData = LoadJson("weapons");
        weaponDic = new WeaponDefine[weaponJsonData.Count];
        for (int i = 0; i < weaponDic.Length; i++)
        {
            JsonData row = weaponJsonData[i];
            weaponDic[i] = new WeaponDefine();
            weaponDic[i].ID = i;
            weaponDic[i].Name = (string)row["Name"];
            weaponDic[i].Type = (CharacterType)Enum.Parse(typeof(CharacterType), (string)row["Type"]);
            weaponDic[i].Atk = (int)row["Atk"];
            weaponDic[i].AttackType = (AttackType)Enum.Parse(typeof(AttackType), (string)row["AttackType"]);
            weaponDic[i].ShowWord = (string)row["ShowWord"];
        }

        clothJsonData = LoadJson("cloths");
        clothDic = new ClothDefine[clothJsonData.Count];
        for (int i = 0; i < clothDic.Length; i++)
        {
            JsonData row = clothJsonData[i];
            clothDic[i] = new ClothDefine();
            clothDic[i].ID = i;
            clothDic[i].Name = (string)row["Name"];
            clothDic[i].Type = (CharacterType)Enum.Parse(typeof(CharacterType), (string)row["Type"]);
            clothDic[i].Def = (int)row["Def"];
            clothDic[i].ShowWord = (string)row["ShowWord"];
        }

        JsonData horseJsonData = LoadJson("horses");
        horseDic = new HorseDefine[horseJsonData.Count];
        for (int i = 0; i < horseDic.Length; i++)
        {
            JsonData row = horseJsonData[i];
            horseDic[i] = new HorseDefine();
            horseDic[i].ID = i;
            horseDic[i].Name = (string)row["Name"];
            horseDic[i].Dodge = (int)row["Dodge"];
            horseDic[i].ShowWord = (string)row["ShowWord"];
        }

        weiDic = LoadStage("wei");
        shuDic = LoadStage("shu");
        wuDic = LoadStage("wu");
    }

    JsonData LoadJson(string name)
    {
        TextAsset textAsset = Resources.Load(name) as TextAsset;
        return JsonMapper.ToObject(textAsset.text);
    }

    weiDefine[] LoadStage(string name)
    {
        JsonData jsonData = LoadJson(name);
        weiDefine[] stage = new weiDefine[jsonData.Count];
        for (int i = 0; i < stage.Length; i++)
        {
            JsonData row = jsonData[i];
            stage[i] = new weiDefine();
            stage[i].Num = (int)row["Num"];
            stage[i].one = (int)row["one"];
            stage[i].two = (int)row["two"];
            stage[i].three = (int)row["three"];
            stage[i].four = (int)row["four"];
            stage[i].five = (int)row["five"];
        }
        return stage;
    }

    /// <summary>
    /// A fresh copy of weapon i with its own effect object: weapon i is Weapon{i+1:00}.
    /// </summary>
    public WeaponDefine GetWeapon(int i)
    {
        WeaponDefine define = new WeaponDefine();
        define.ID = weaponDic[i].ID;
        define.Name = weaponDic[i].Name;
        define.Type = weaponDic[i].Type;
        define.Atk = weaponDic[i].Atk;
        define.AttackType = weaponDic[i].AttackType;
        define.ShowWord = weaponDic[i].ShowWord;
        define.weapon = (Weapon)Activator.CreateInstance(Type.GetType("Weapon" + (i + 1).ToString("00")));
        return define;
    }

    /// <summary>
    /// A fresh copy of cloth i with its own effect object: cloth i is Cloth{i+1:00}.
    /// </summary>
    public ClothDefine GetCloth(int i)
    {
        ClothDefine define = new ClothDefine();
        define.ID = clothDic[i].ID;
        define.Name = clothDic[i].Name;
        define.Type = clothDic[i].Type;
        define.Def = clothDic[i].Def;
        define.ShowWord = clothDic[i].ShowWord;
        define.cloth = (ClothItem)Activator.CreateInstance(Type.GetType("Cloth" + (i + 1).ToString("00")));
        return define;
    }

    /// <summary>
    /// A fresh copy of horse i with its own effect object: horses 0 to 2 are plain, horse i from 3
    /// up is Horse{i-2:00}.
    /// </summary>
    public HorseDefine GetHorse(int i)
    {
        HorseDefine define = new HorseDefine();
        define.ID = horseDic[i].ID;
        define.Name = horseDic[i].Name;
        define.Dodge = horseDic[i].Dodge;
        define.ShowWord = horseDic[i].ShowWord;
        if (i >= 3)
        {
            define.horse = (Horse)Activator.CreateInstance(Type.GetType("Horse" + (i - 2).ToString("00")));
        }
        else
        {
            define.horse = new Horse();
        }
        return define;
    }

    /// <summary>
    /// Stage tables: row = year-1.
    /// </summary>
    public weiDefine GetWei(int row)
    {
        return weiDic[row];
    }

    public weiDefine GetShu(int row)
    {
        return shuDic[row];
    }

    public weiDefine GetWu(int row)
    {
        return wuDic[row];
    }

    /// <summary>
    /// Saves the run as one string: year, step, kills, HardLevel, hero count, then per hero id,
    /// exp, weaponExp, clothExp, horseExp, isCut, isKuiHua, horseRate, weaponId, clothId, horseId,
    /// battleDefLoss (an empty slot saves -1). The Load flag makes the next start load it.
    /// </summary>
    public void SaveData()
    {
        List<string> data = new List<string>();
        data.Add(whichYear.ToString());
        data.Add(step.ToString());
        data.Add(hasKill.ToString());
        data.Add(PlayerPrefs.GetFloat("HardLevel", 1).ToString());
        data.Add(playerList.Count.ToString());
        for (int i = 0; i < playerList.Count; i++)
        {
            Player player = playerList[i];
            data.Add(player.characterDefine.ID.ToString());
            data.Add(player.exp.ToString());
            data.Add(player.weaponExp.ToString());
            data.Add(player.clothExp.ToString());
            data.Add(player.horseExp.ToString());
            data.Add(player.isCut.ToString());
            data.Add(player.isKuiHua.ToString());
            data.Add(player.horseRate.ToString());
            data.Add(player.weaponDefine.ID.ToString());
            data.Add(player.clothDefine.ID.ToString());
            data.Add(player.horseDefine.ID.ToString());
            data.Add(player.battleDefLoss.ToString());
        }
        // '|' as separator, since the HardLevel float may be written with a decimal comma.
        PlayerPrefs.SetString("SaveData", string.Join("|", data));
        PlayerPrefs.SetInt("Load", 1);
    }

    /// <summary>
    /// The saved fields, or an empty array when there is no save.
    /// </summary>
    public string[] LoadData()
    {
        string data = PlayerPrefs.GetString("SaveData");
        if (data == "")
        {
            return new string[0];
        }
        return data.Split('|');
    }

    public void ClearData()
    {
        PlayerPrefs.SetString("SaveData", "");
        PlayerPrefs.SetInt("Load", 0);
    }

    /// <summary>
    /// Keeps the best run: the most completed years (whichYear-1) and the most kills.
    /// </summary>
    public void SetChengJiu()
    {
        PlayerPrefs.SetInt("MaxYear", Mathf.Max(PlayerPrefs.GetInt("MaxYear"), whichYear - 1));
        PlayerPrefs.SetInt("MaxKill", Mathf.Max(PlayerPrefs.GetInt("MaxKill"), hasKill));
    }
}
