/// <summary>
/// Worlds a level can belong to; Tutorials and Wall choose content by it.
/// </summary>
public enum World
{
    empty,
    Egypt,
    UnderWater,
    Ice
}
