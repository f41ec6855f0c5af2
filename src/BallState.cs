/// <summary>
/// Serializable ball states, from in the cannon to inside a black hole.
/// </summary>
[System.Serializable]
public enum BallState
{
    Force,
    inWorld, 
    InCannon,
    inCollision,
    inBlackHole,
}
