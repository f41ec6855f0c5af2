/// <summary>
/// Two collision states, closed and open.
/// </summary>
public enum CollisionState
{
    close,
    open
}
