/// <summary>
/// Maps menu inputs to codes 1 through 6, with None as 0 and the default.
/// </summary>
public enum UICommand
{
    None = 0,
    Up = 1,
    Down = 2,
    Left = 3,
    Right = 4,
    Enter = 5,
    Esc = 6
}
