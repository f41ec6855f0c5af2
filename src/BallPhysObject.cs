/// <summary>
/// Base of Ball. Everything a ball overrides (Awake, StartGame, StopGame, DeleteFromField,
/// Serialize, DeSerialize, DestroyIfDestroyable, DestroyByExplosionIfCan) is already virtual in
/// MainPhysObject.
/// </summary>
public class BallPhysObject : MainPhysObject
{
}
