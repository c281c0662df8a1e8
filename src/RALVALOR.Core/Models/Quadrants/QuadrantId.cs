using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Quadrants
{
    public enum QuadrantId
    {
        Center,
        EndlessPlains,
        North,
        NorthEast,
        NorthWest,
        Outpost,
        South,
        SouthEast,
        West
    }

    public static class QuadrantIdExtensions
    {
        public static LocaKey ToNameLocaKey(this QuadrantId value)
        {
            return new LocaKey(TableReferenceId.View_Quadrant, $"quadrant.{value}.name");
        }

        public static LocaKey ToUnlockLocaKey(this QuadrantId value)
        {
            return new LocaKey(TableReferenceId.View_Quadrant, $"quadrant.{value}.unlock");
        }
    }
}
