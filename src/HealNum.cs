using UnityEngine;

/// <summary>
/// Heal popup; num shows the amount healed.
/// </summary>
public class HealNum : MonoBehaviour
{
    public SpriteRenderer num;
}
