/*
 * Each frame, Update adds Time.deltaTime to one clock and picks the fade phase from it; reaching
 * two fade times, or a skip at start, hands the splash to a new EndState through its ChangeState.
 */
using UnityEngine;

/// <summary>
/// Fades the screen in from ALPHED_COLOR to FULL_COLOR and back out, then ends the splash; a
/// skip ends it at once.
/// </summary>
public class ChangeState : IState
{
    const float FADE_TIME = 1.0f;

    SimpleSplashScreen m_splash;
    bool m_skip;
    float m_time;
    /// <summary>
    /// Starts at ALPHED_COLOR, so a draw before the first Update matches the start of the fade.
    /// </summary>
    Color m_color = SimpleSplashScreen.ALPHED_COLOR;

    public ChangeState(SimpleSplashScreen splash, bool skip)
    {
        m_splash = splash;
        m_skip = skip;
    }

    public Color DrawColor
    {
        get { return m_color; }
    }

    public void OnStateStart()
    {
        if (m_skip)
        {
            m_splash.ChangeState(new EndState(m_splash));
        }
    }

    public void Update()
    {
        m_time += Time.deltaTime;
        if (m_time < FADE_TIME)
        {
            m_color = Color.Lerp(SimpleSplashScreen.ALPHED_COLOR, SimpleSplashScreen.FULL_COLOR, m_time / FADE_TIME);
        }
        else if (m_time < FADE_TIME * 2)
        {
            // For example, m_time 1.5 gives a factor of 0.5, halfway back to ALPHED_COLOR.
            m_color = Color.Lerp(SimpleSplashScreen.FULL_COLOR, SimpleSplashScreen.ALPHED_COLOR, (m_time - FADE_TIME) / FADE_TIME);
        }
        else
        {
            m_splash.ChangeState(new EndState(m_splash));
        }
    }

    public bool ShouldDraw()
    {
        return true;
    }
}
