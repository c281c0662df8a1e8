using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Quadrants
{
    /// <summary>
    /// The parts of the map: the tribe's home in the center and the outposts around it. The views name the home in
    /// several ways.
    /// </summary>
    public enum QuadrantId
    {
        Center,
        West,
        NorthWest,
        North,
        NorthEast,
        SouthEast,
        South,

        EndlessPlains = Center,
        Outpost = Center,
        Y = Center
    }

    public static class QuadrantIdExtensions
    {
        public static LocaKey ToNameLocaKey(this QuadrantId value)
        {
            return new LocaKey(TableReferenceId.View_Quadrant, $"quadrant.{Name(value)}.name");
        }

        public static LocaKey ToUnlockLocaKey(this QuadrantId value)
        {
            return new LocaKey(TableReferenceId.View_Quadrant, $"quadrant.{Name(value)}.unlock");
        }

        /// <summary>
        /// Whether the quadrant lies around the home, where the tribe can set up an outpost.
        /// </summary>
        public static bool IsOutpostQuadrant(this QuadrantId value)
        {
            return value != QuadrantId.Center;
        }

        private static string Name(QuadrantId value)
        {
            return value == QuadrantId.Center ? nameof(QuadrantId.Center) : value.ToString();
        }
    }
}
