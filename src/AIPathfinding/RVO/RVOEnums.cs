/*
 * Enums for RVO code: the movement plane, and a thread count where negatives choose automatic
 * modes and 1 to 8 are explicit.
 */
namespace AIPathfinding.RVO
{
    public enum MovementPlane
    {
        XZ = 0,
        XY = 1,
    }

    public enum ThreadCount
    {
        AutomaticLowLoad = -1,
        AutomaticHighLoad = -2,
        None = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8,
    }
}
