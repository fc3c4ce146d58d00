using UnityEngine;

/// <summary>
/// A state of the splash screen: prepared once when entered, updated every frame, and drawn with
/// DrawColor while ShouldDraw is true.
/// </summary>
public interface IState
{
    void OnStateStart();
    void Update();
    bool ShouldDraw();
    Color DrawColor { get; }
}
