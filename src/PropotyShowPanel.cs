using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a hero's stats, gear and levels in a panel beside the hero.
/// </summary>
public class PropotyShowPanel : MonoBehaviour
{
    public Player player;
    public Vector3 offect = new Vector3(0.0f, 2.0f, 0.0f);

    public void Show()
    {
        string type = player.characterDefine.Type == CharacterType.Wen ? "文" : "武";
        GetComponentInChildren<Text>().text = string.Format(
            "{0}<{1}> 等级:{2}\n攻击:{3} 防御:{4}/{5}\n武器:{6} 等级:{7}\n衣服:{8} 等级:{9}\n马匹:{10} 等级:{11}",
            player.characterDefine.Name, type, Player.Level(player.exp),
            player.battleAtk, player.battleDef, player.battleDefMax,
            GearName(player.weaponDefine.ID, player.weaponDefine.Name), Player.Level(player.weaponExp),
            GearName(player.clothDefine.ID, player.clothDefine.Name), Player.Level(player.clothExp),
            GearName(player.horseDefine.ID, player.horseDefine.Name), Player.Level(player.horseExp));
        // The panel sits on the canvas, so the hero's world position is turned into screen space.
        transform.position = Camera.main.WorldToScreenPoint(player.transform.position + offect);
    }

    string GearName(int id, string name)
    {
        // An empty slot has ID -1.
        return id < 0 ? "无" : name;
    }
}
