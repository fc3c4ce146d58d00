/*
 * Base type for clothing pieces; it adds nothing to Equipment's hooks.
 */
using UnityEngine;

public class ClothItem:Equipment
{
    

}
