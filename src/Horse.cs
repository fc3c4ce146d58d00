/*
 * Base type for mounts; it adds nothing to Equipment's hooks.
 */
using UnityEngine;


public class Horse:Equipment
{



}
