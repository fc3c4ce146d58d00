using UnityEngine;

/// <summary>
/// Damage popup; num shows the stamina lost.
/// </summary>
public class HurtNum : MonoBehaviour
{
    public SpriteRenderer num;
}
