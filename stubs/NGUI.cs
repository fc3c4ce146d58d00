// Replacement for the NGUI widgets that the scripts use (UIButton, UILabel, EventDelegate): a
// click on a UIButton runs its delegates.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    readonly MonoBehaviour target;
    readonly string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    /// <summary>Calls the target's method of that name.</summary>
    public void Execute() => Engine.Send(target, methodName);

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToArray()) d.Execute();
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}
