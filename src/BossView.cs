using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss banner: the boss head and name art, and the names of the heroes facing it.
/// </summary>
public class BossView : MonoBehaviour
{
    public Image BOSSHeadIMG;
    public Image BOSSNameIMG;
    public Sprite[] bossheadSp;
    public Sprite[] bossnameSp;
    public Text[] playerNames;
}
