/*
 * Base type for enemy-only items; it inherits every Equipment hook unchanged.
 */
using UnityEngine;

using DG.Tweening;

public class EnemyEquip:Equipment
{
}
