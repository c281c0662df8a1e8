namespace RALVALOR.Core.Models.Monument.Pillars
{
    public class MonumentPillar
    {
        public MonumentPillar(Position position, MonumentPillarShape shape, int orientation)
        {
            Position = position;
            Shape = shape;
            Orientation = orientation;
        }

        public Position Position { get; }

        public MonumentPillarShape Shape { get; }

        /// <summary>
        /// Positive or zero: the pillar faces left; negative: right.
        /// </summary>
        public int Orientation { get; }
    }
}
