/// <summary>
/// Two messenger modes: with or without a required listener.
/// </summary>
public enum MessengerMode
{
    DONT_REQUIRE_LISTENER,
    REQUIRE_LISTENER
}
