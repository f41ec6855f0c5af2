/// <summary>
/// Door states: two settled ones and two for the motion between them.
/// </summary>
public enum DoorState
{
	Opened,
    Closed,
    Opening,
    Closing
}
