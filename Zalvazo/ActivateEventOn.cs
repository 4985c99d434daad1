/// <summary>
/// Unity lifecycle, trigger, collision and mouse callbacks on which an event can be fired.
/// </summary>
public enum ActivateEventOn
{
    Awake,
    Start,
    Destroy,
    Enable,
    Disable,
    TriggerEnter,
    TriggerExit,
    CollisionEnter,
    CollisionExit,
    MouseUp,
    MouseDown,
    MouseEnter,
    MouseExit,
}
