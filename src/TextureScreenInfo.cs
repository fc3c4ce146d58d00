using UnityEngine;

/// <summary>
/// A splash screen that draws a texture over the whole screen.
/// </summary>
public class TextureScreenInfo : BaseScreenInfo
{
    public Texture m_texture;
    public ScaleMode m_scaleMode;
}
