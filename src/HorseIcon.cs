/// <summary>
/// Pressing asks GameManager to show this horse. Releasing snaps the icon back to where it started
/// and passes it to AddHorse.
/// </summary>
public class HorseIcon : Icon
{
    public int rate;
    private void OnMouseDown()
    {
        GameManager.instance.ShowHorse(this);
    }

    private void OnMouseUp()
    {
        transform.position = originPlace;
        GameManager.instance.AddHorse(this);
    }
}
