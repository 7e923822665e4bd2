/// <summary>
/// Look of a drawn button or header: its state, and for headers whether the selection lies
/// inside, partly inside or outside them.
/// </summary>
public enum ButtonStyle
{
    Office2003,
    Normal,
    Hot,
    Down,
    HotTracking,
    Pressed,
    Disabled,
    Inside,
    Partial,
    Outside,
}
