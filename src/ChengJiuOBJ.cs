/*
 * Holds an array of UI Text components assigned from the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChengJiuOBJ : MonoBehaviour
{
    public UnityEngine.UI.Text[] infoText;

}
