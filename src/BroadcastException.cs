/// <summary>
/// Thrown by Messenger when a broadcast that requires a listener has none.
/// </summary>
public class BroadcastException : System.Exception
{
	public BroadcastException(string msg) : base(msg)
	{
	}
}
