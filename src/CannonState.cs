/// <summary>
/// Two cannon states: rotating or stopped.
/// </summary>
public enum CannonState
{
    Rotate,
    Stop
    
}
