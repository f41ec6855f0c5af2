/// <summary>
/// Hint table states: opened, closed or stopped.
/// </summary>
public enum HintTableState
{
    Opened,
    Closed,
    Stop

} 
