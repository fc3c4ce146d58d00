using UnityEngine;

/// <summary>
/// Base of the screens that SimpleSplashScreen finds in its children.
/// </summary>
public class BaseScreenInfo : MonoBehaviour
{
}
