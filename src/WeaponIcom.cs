using UnityEngine;

/// <summary>
/// Pressing shows this weapon; releasing returns the icon to its place, then equips it.
/// </summary>
public class WeaponIcom : Icon
{
    private void OnMouseDown()
    {
        GameManager.instance.ShowWeapon(this);
    }
    private void OnMouseUp()
    {
        transform.position = originPlace;
        GameManager.instance.AddWeapon(this);
    }
}
