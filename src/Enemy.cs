/*
 * A Character for the opposing side that carries equipment names, an attack type and an EnemyEquip
 * list. On death, Hurt reaches GameManager.EnemyRemoveList first and RemoveEnemy after it.
 */
using System.Collections.Generic;
using UnityEngine;
public class Enemy : Character
{
    public string WeapomName;
    public string ClothName;
    public string HorseName;
    public AttackType attackType;
    public List<EnemyEquip> enemyEquips;

    protected override void OnHpZero()
    {
        
        GameManager.instance.RemoveEnemy(this);
    }
    protected override void OnRemoveList()
    {
        GameManager.instance.EnemyRemoveList(this);
        
    }





}
