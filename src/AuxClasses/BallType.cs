/*
 * Serializable ball kinds, from the plain colored balls to special balls such as magnet, bomb and
 * bubble.
 */
namespace AuxClasses
{
  [System.Serializable]
  public enum BallType
  {
      BallBlue,
      BallRed,
      BallGreen,
      BallYellow,
      BallMetall,
      BallFire,
      BallIce,
      BallBigFire,
      BallBigIce,
      BallMagnet,
      BallBlackHole,
      BallStop,
      BallBomb,
      BallBubble,
  }  
}
