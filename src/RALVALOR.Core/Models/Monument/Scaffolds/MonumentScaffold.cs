/*
 * A placed scaffold of the monument: its centre, its look and its facing, all fixed when it is
 * made.
 */
namespace RALVALOR.Core.Models.Monument.Scaffolds
{
    public class MonumentScaffold
    {
        public MonumentScaffold(Position center, MonumentScaffoldVariation variation, int orientation)
        {
            Center = center;
            Variation = variation;
            Orientation = orientation;
        }

        /// <summary>
        /// MonumentScaffoldDefinition derives this by adding its offset to the monument centre.
        /// </summary>
        public Position Center { get; }

        public MonumentScaffoldVariation Variation { get; }

        /// <summary>
        /// 1 or -1: the horizontal scale of the scaffold's figure.
        /// </summary>
        public int Orientation { get; }
    }
}
