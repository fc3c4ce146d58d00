/// <summary>
/// Pressing shows this item through GameManager. Releasing snaps it back and passes it to AddItem.
/// </summary>
public class ItemIcon : Icon
{
    private void OnMouseDown()
    {
        GameManager.instance.ShowItem(this);
    }

    private void OnMouseUp()
    {
        transform.position = originPlace;
        GameManager.instance.AddItem(this);
    }
}
