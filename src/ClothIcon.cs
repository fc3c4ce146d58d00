/*
 * Pressing the icon shows its clothing. Releasing returns it to originPlace and equips it through
 * AddCloth.
 */
using UnityEngine;

public class ClothIcon : Icon
{
    private void OnMouseDown()
    {
        GameManager.instance.ShowChoth(this);
    }
    private void OnMouseUp()
    {
        transform.position = originPlace;
        GameManager.instance.AddCloth(this);
    }
}
