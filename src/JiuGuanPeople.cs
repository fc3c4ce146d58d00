/*
 * Clicking this character forwards it to GameManager.ChoseJiuGuanPeople.
 */
using UnityEngine;

public class JiuGuanPeople : MonoBehaviour
{
    public CharacterDefine characterDefine;
    private void OnMouseDown()
    {
        GameManager.instance.ChoseJiuGuanPeople(this);
    }
}
