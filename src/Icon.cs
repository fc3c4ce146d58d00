/*
 * A draggable sprite base class. Awake records the starting position that subclasses snap back to
 * on release. While dragged, the object follows the mouse.
 */
using UnityEngine;

public class Icon : MonoBehaviour
{
    public Vector2 originPlace;
    public int whichOne;
    public SpriteRenderer sp;
    void Awake()
    {
        originPlace = transform.position;
        sp = GetComponent<SpriteRenderer>();
    }

    private void OnMouseDrag()
    {
        // Input.mousePosition has z 0, so ScreenToWorldPoint returns a point on the camera's own
        // depth. The +10 on z pushes it in front of the camera.
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 0, 10);
    }
}
