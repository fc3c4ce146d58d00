using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scene after the splash and draws nothing.
/// </summary>
public class EndState : IState
{
    SimpleSplashScreen m_splash;

    public EndState(SimpleSplashScreen splash)
    {
        m_splash = splash;
    }

    public Color DrawColor
    {
        get { return SimpleSplashScreen.ALPHED_COLOR; }
    }

    public void OnStateStart()
    {
        SceneManager.LoadScene(m_splash.m_afterSplashScene);
    }

    public void Update()
    {
    }

    public bool ShouldDraw()
    {
        return false;
    }
}
