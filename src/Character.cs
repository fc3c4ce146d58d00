/*
 * Base MonoBehaviour for any combatant: it holds battle stats and draws them with number sprites
 * indexed by value. AddAtk, Heal, Hurt and AddDefMax change battleAtk, battleDef and battleDefMax,
 * redraw the sprites and spawn popups. On a lethal hit, Hurt either revives to 1 through
 * rebornTime or runs OnRemoveList and then OnHpZero, hooks that subclasses override. The attack
 * and dodge coroutines only move the object and spawn effects; they change no stats. Shield state
 * is the isShield flag together with effect objects parented under shieldMon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Character : MonoBehaviour
{
    public Action OnChangePlace;
    public Action OnPlayerDestory;
    public Action AttackAction;
    public GameObject HorsePanel;
    public CharacterDefine characterDefine;
    public SpriteRenderer WeaponSp;
    public SpriteRenderer ClothSp;
    public SpriteRenderer HorseSp;
    public SpriteRenderer HorseTailSp;
    public SpriteRenderer AtkSp;
    public SpriteRenderer DefSp;
    public SpriteRenderer BodySp;//身体
    public int dodge = 10;
    public int hit = 10;
    public int placeInList;

    public bool isShield = false;
    public int crit = 0;
    public int beCrit = 0;
    public float critadd = 0;

    public int rebornTime;//剩余复活次数
    public int battleAtk;
    public int battleDef;
    public int battleDefMax;
    /// <summary>
    /// Kept equal to battleDefMax minus battleDef by Hurt, and by IEHeal when defence rises.
    /// </summary>
    public int battleDefLoss;

    public bool isWeek;
    /// <summary>
    /// Parent of the shield effect objects; RemoveShield destroys all of its children.
    /// </summary>
    public Transform shieldMon;
    public bool ChickFullHp()
    {
        return battleDef == battleDefMax;
    }
    /// <summary>
    /// Subscribes with +=, so each call adds another handler, and repeated calls invoke the same
    /// action several times.
    /// </summary>
    public void SetOnChangePlace(Action changePlace)
    {
        OnChangePlace += changePlace;
    }

    /// <summary>
    /// numSprites is indexed by the value itself. AddAtk keeps battleAtk within 0..30, so that
    /// range of sprites must exist.
    /// </summary>
    public void ShowAtkNum()
    {
        AtkSp.sprite = GameManager.instance.view.numSprites[battleAtk];
    }
    public void ShowDefNum()
    {
        DefSp.sprite = GameManager.instance.view.numSprites[battleDef];
    }
    /// <summary>
    /// Clamps the result to 0..30 before redrawing: 28 + 5 gives 30, and 1 - 3 gives 0.
    /// </summary>
    public void AddAtk(int num)
    {
        int startAtk = battleAtk;
        int endAtk = battleAtk + num;
        if (endAtk < 0)
        {
            endAtk = 0;
        }
        else if (endAtk > 30)
        {
            endAtk = 30;
        }

        battleAtk = endAtk;
        ShowAtkNum();
    }
    /// <summary>
    /// Caps the result at battleDefMax and returns true whenever the cap is reached, including when
    /// already full. IEHeal then draws the change. Example: 7/10 healed by 5 ends at 10/10 and
    /// returns true.
    /// </summary>
    public bool Heal(int num)
    {
        bool isFull = false;
        int startDef = this.battleDef;
        int EndDef = this.battleDef + num;
        if (EndDef >= battleDefMax)
        {
            EndDef = battleDefMax;
            isFull = true;
        }

        this.battleDef = EndDef;

        IEHeal(startDef, EndDef);
        return isFull;
    }

    /// <summary>
    /// Draws a change from startDef to EndDef. No change returns at once, and reaching the maximum
    /// turns the number black. Only a gain spawns a popup and updates the loss. The sprite always
    /// ends showing EndDef.
    /// </summary>
    public void IEHeal(int startDef, int EndDef)
    {
        if (startDef == EndDef)  return;
        if (EndDef == battleDefMax)
        {
            DefSp.color = Color.black;
        }
        Vector3 Hight = new Vector3(0, 1f, 0);
        int num = EndDef - startDef;
        if (num >= 0)
        {
            GameObject go = Instantiate(GameManager.instance.view.healNum);
            go.transform.position = transform.position + Hight;
            go.GetComponent<HealNum>().num.sprite = GameManager.instance.view.numSprites[num];
            // The recorded loss is what the maximum lacks, as in Hurt; AddDefMax also passes
            // through here.
            battleDefLoss = battleDefMax - EndDef;
        }

        DefSp.sprite = GameManager.instance.view.numSprites[EndDef];
    }

    /// <summary>
    /// Damage is clamped to 0..60 first, so Hurt(99) deals at most 60. A result at or below zero
    /// either revives the character or kills it. On death, OnRemoveList runs before OnHpZero and
    /// the method returns true. Example: 10/10 hit for 3 ends at 7/10 with a loss of 3.
    /// </summary>
    public bool Hurt(int damage)
    {
        if (damage > 60)
        {
            damage = 60;
        }
        else if (damage < 0)
        {
            damage = 0;
        }
        bool isDie = false;
        int startDef = this.battleDef;
        int EndDef = this.battleDef - damage;

        Vector3 h = new Vector3(1, 1f, 0);
       
        // Example: defence 4, damage 9 and rebornTime 1 give defence 1, loss battleDefMax - 1 and
        // rebornTime 0, and Hurt returns false. Revival shows ReBackShow without shaking the
        // camera.
        if (EndDef <= 0)
        {

            if (rebornTime > 0)
            {

                this.battleDef = 1;
                battleDefLoss = battleDefMax - battleDef;
                ShowDefNum();
                GameObject go = (Instantiate(Resources.Load("ReBackShow")) as GameObject);
                go.transform.position = transform.position;
                rebornTime--;
            }
            else
            {
                OnRemoveList();
                Camera.main.DOShakePosition(0.35f, UnityEngine.Random.Range(1, 2), UnityEngine.Random.Range(1, 3), 90, true);
                GameObject killNum = Instantiate(GameManager.instance.view.killNum);
                killNum.transform.position = transform.position + h;


                GameObject ghost = Instantiate(GameManager.instance.view.Ghost);
                ghost.transform.position = transform.position;
                isDie = true;
                OnHpZero();

            }

        }
        else
        {
            Camera.main.DOShakePosition(0.35f, UnityEngine.Random.Range(1, 2), UnityEngine.Random.Range(1, 3), 90, true);
            // Checked before battleDef changes so it sees the pre-hit value. Zero damage leaves
            // the colour alone, though a popup showing 0 still appears.
            if (this.battleDef == battleDefMax && damage != 0)
            {
                DefSp.color = Color.blue;
            }
            this.battleDef = EndDef;
            battleDefLoss = battleDefMax - battleDef;
            int num = startDef - EndDef;
            GameObject go = Instantiate(GameManager.instance.view.hurtNum);
            go.transform.position = transform.position + h;
            go.GetComponent<HurtNum>().num.sprite = GameManager.instance.view.numSprites[num];
            DefSp.sprite = GameManager.instance.view.numSprites[EndDef];
        }
        return isDie;
    }

    public void Dodge()
    {
        StartCoroutine(IEdodge());
    }


    /// <summary>
    /// Enemies hop up and all others down, one unit over 0.3 s. The popup appears after 0.35 s, and
    /// the position snaps back to the saved one after another 0.35 s.
    /// </summary>
    public IEnumerator IEdodge()
    {
        Vector3 offect;
        if (this is Enemy)
        {
            offect = Vector3.up;
        }
        else
        {
            offect = Vector3.down;
        }
        Vector3 place = transform.position;
        transform.DOMove(transform.position + offect, 0.3f);

        yield return new WaitForSeconds(0.35f);

        GameObject go = Instantiate(GameManager.instance.view.DodgeNum);
        go.transform.position = transform.position + Vector3.up;

        yield return new WaitForSeconds(0.35f);

        transform.position = place;
    }

    public void RangedAttack(Character enemy)
    {
        StartCoroutine(PlayerRangeHitAttack(enemy));
    }
    public void MeleeAttack(Character enemy)
    {
        StartCoroutine(PlayerMeleeHitAttack(enemy));
    }

    public void MagicAttack(Character enemy)
    {
        StartCoroutine(PlayerMagicHitAttack(enemy));
    }
    /// <summary>
    /// Players step down and others step up. A projectile then tweens linearly to the target in
    /// 0.35 s before the attacker snaps back.
    /// </summary>
    public IEnumerator PlayerRangeHitAttack(Character enemy)
    {
        Vector3 playerplace = transform.position;
        Vector3 offect;
        if (this is Player)
        {
            offect = Vector3.down;
        }
        else
        {
            offect = Vector3.up;
        }


        SoundManager.instance.PlaySound(2);

        transform.position = transform.position + offect;

        GameObject go = Instantiate(GameManager.instance.view.rangedAttack);
        go.transform.position = transform.position;
        go.transform.DOMove(enemy.transform.position, 0.35f).SetEase(Ease.Linear);


        Vector3 p = transform.position - enemy.transform.position;
        p.z = 0f;
        // Angle from Vector3.left to the target-to-attacker vector. With the target directly to
        // the right, p points left, the angle is 0 and there is no rotation.
        float angle = Vector3.SignedAngle(Vector3.left, p, Vector3.forward);
        Quaternion quaternion = Quaternion.Euler(0f, 0f, angle);
        go.transform.rotation = quaternion;

        yield return new WaitForSeconds(0.35f);

        transform.position = playerplace;
    }

    /// <summary>
    /// Steps to the side opposite the ranged attack and waits 0.1 s. It then plays sound 3, places
    /// the effect one unit right of the target, and restores the position 0.25 s later.
    /// </summary>
    public IEnumerator PlayerMagicHitAttack(Character enemy)
    {
        Vector3 playerplace = transform.position;
        Vector3 offect;
        if (this is Player)
        {
            offect = Vector3.up;
        }
        else
        {
            offect = Vector3.down;
        }

        transform.position = transform.position + offect;
        yield return new WaitForSeconds(0.1f);

        SoundManager.instance.PlaySound(3);

        GameObject go = Instantiate(GameManager.instance.view.magicAttack);

        go.transform.position = enemy.transform.position + Vector3.right;


        yield return new WaitForSeconds(0.25f);


        transform.position = playerplace;
    }
    /// <summary>
    /// Tweens onto the target in 0.35 s, then plays sound 1, spawns the effect one unit right and
    /// snaps back in the same frame.
    /// </summary>
    public IEnumerator PlayerMeleeHitAttack(Character enemy)
    {
        Vector3 playerplace = transform.position;

        transform.DOMove(enemy.transform.position, 0.35f);

        yield return new WaitForSeconds(0.35f);

        SoundManager.instance.PlaySound(1);
        GameObject go = Instantiate(GameManager.instance.view.meleeAttack);
        go.transform.position = transform.position + Vector3.right;

        transform.position = playerplace;
    }
    /// <summary>
    /// Called last on death in Hurt; it is empty here and Enemy overrides it.
    /// </summary>
    protected virtual void OnHpZero()
    {
       
    }

    /// <summary>
    /// Called first on death in Hurt, before the camera shake and the kill effects.
    /// </summary>
    protected virtual void OnRemoveList()
    {
      
    }

    /// <summary>
    /// Shifts both maximum and current defence by num, each clamped to 1..60, then draws the change
    /// through IEHeal. Example: 7/10 with num 6 becomes 13/16 and shows +6. A drop skips the popup.
    /// </summary>
    public void AddDefMax(int num)
    {

        int startDef = battleDef;
        battleDefMax += num;
        if (battleDefMax > 60) this.battleDefMax = 60;
        else if (battleDefMax < 1) this.battleDefMax = 1;
        battleDef += num;
        if (this.battleDef > 60) this.battleDef = 60;
        else if (this.battleDef < 1) this.battleDef = 1;


        IEHeal(startDef, battleDef);

    }

    /// <summary>
    /// At most one shield: a second call leaves everything unchanged.
    /// </summary>
    public void AddShield()
    {
        if (isShield)
        {

            return;
        }
        Instantiate(GameManager.instance.view.shield, shieldMon);
        isShield = true;

    }

    public void RemoveShield()
    {
        if (!isShield)
        {
            return;
        }

        // Destroy is deferred to the end of the frame, so childCount stays fixed while the loop
        // indexes through the children.
        for (int i = 0; i < shieldMon.childCount; i++)
        {
            Destroy(shieldMon.GetChild(i).gameObject);
        }
        isShield = false;

    }
}
