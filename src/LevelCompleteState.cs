/// <summary>
/// Level-complete phases, each removing, dissolving or rolling up one kind of ball.
/// </summary>
public enum LevelCompleteState
{
    DestroyAllSimpleBalls,
    RollUPBalls,
    DissolveAllFireBalls,
    DissolveAllIceBalls,
    DissolveAllMetallBalls,
    DestroyAllBubbles,
}
