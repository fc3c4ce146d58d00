/*
 * A countdown panel. It shows the whole seconds left until its button unlocks. It deactivates
 * itself seven seconds after being enabled. OnEnable resets both timers, so each activation starts
 * over.
 */
using UnityEngine;
using UnityEngine.UI;

public class HongBao : MonoBehaviour
{
    public Text countText;

    public float _time = 4;

    public float dotime = 7;

    public bool canButton;

    public void OnButtonDown()
    {
        if (!canButton) { return; }

        GameManager.instance.ButtonAdd();
    }

    private void Update()
    {
        _time -= Time.deltaTime;
        dotime -= Time.deltaTime;

        if (_time < 0)
        {
            canButton = true;
            countText.text = "";
        }
        else
        {
            // The cast truncates, so 3.7 seconds left shows as "3".
            countText.text = "" + (int)_time;
        }

        if (dotime <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        _time = 4;
        canButton = false;
        dotime = 7;

    }
}
