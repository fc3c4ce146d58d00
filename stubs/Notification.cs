// Replacement for the notification widget that GameManager.CallNotification2 uses: New puts a copy
// of the style under the parent and shows the text in it.
using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour
{
    public static Notification Instance;
    public GameObject[] style;
    public AudioClip[] sound;
    public Color[] colors;

    void Awake()
    {
        Instance = this;
    }

    public GameObject New(GameObject style, AudioClip sound, GameObject parent, Color color, Sprite icon, string text, Color textColor)
    {
        var go = Instantiate(style, parent.transform);
        var image = go.GetComponent<Image>();
        if (image)
        {
            image.color = color;
            image.sprite = icon;
        }
        var label = go.GetComponentInChildren<Text>();
        label.text = text;
        label.color = textColor;
        return go;
    }
}
