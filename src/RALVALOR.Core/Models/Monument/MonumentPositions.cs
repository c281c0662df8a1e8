/*
 * Holds the monument's centre position, which never changes after construction.
 */
namespace RALVALOR.Core.Models.Monument
{
    public class MonumentPositions
    {
        public MonumentPositions(Position center)
        {
            Center = center;
        }

        public Position Center { get; }
    }
}
