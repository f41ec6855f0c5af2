/// <summary>
/// Level pack states: opened, closed and four in-between states.
/// </summary>
public enum LevelPackState
{
    opened,
    closed,
    moving,
    floating,
    opening,
    closing,
}
