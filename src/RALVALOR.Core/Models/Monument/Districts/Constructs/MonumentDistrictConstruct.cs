namespace RALVALOR.Core.Models.Monument.Districts.Constructs
{
    /// <summary>
    /// A piece of a district, standing on a tile at a height (on the pieces below it).
    /// </summary>
    public class MonumentDistrictConstruct
    {
        public MonumentDistrictConstruct(MonumentDistrictConstructShape shape, Position worldPosition, int baseHeight,
            bool isFlipped)
        {
            Shape = shape;
            WorldPosition = worldPosition;
            BaseHeight = baseHeight;
            IsFlipped = isFlipped;
        }

        public MonumentDistrictConstructShape Shape { get; }

        public Position WorldPosition { get; }

        public int BaseHeight { get; }

        public bool IsFlipped { get; }
    }
}
