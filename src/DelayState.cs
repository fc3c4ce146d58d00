/*
 * Waits out a delay on the splash screen, drawing nothing. Each Update subtracts the frame's time
 * from the seconds left, and once that reaches zero or below it switches the splash to a
 * ChangeState.
 */
using UnityEngine;

/// <summary>
/// Shows nothing for delay seconds, then starts the fade.
/// </summary>
public class DelayState : IState
{
    SimpleSplashScreen m_splash;
    float m_delay;

    public DelayState(SimpleSplashScreen splash, float delay)
    {
        m_splash = splash;
        m_delay = delay;
    }

    public Color DrawColor
    {
        get { return SimpleSplashScreen.ALPHED_COLOR; }
    }

    public void OnStateStart()
    {
    }

    public void Update()
    {
        m_delay -= Time.deltaTime;
        if (m_delay <= 0)
        {
            m_splash.ChangeState(new ChangeState(m_splash, false));
        }
    }

    public bool ShouldDraw()
    {
        return false;
    }
}
