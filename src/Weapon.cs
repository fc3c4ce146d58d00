/*
 * Base type for weapons; it adds nothing to Equipment's hooks.
 */
using UnityEngine;

using DG.Tweening;
public class Weapon:Equipment
{
   
}
