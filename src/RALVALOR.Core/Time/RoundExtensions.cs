namespace RALVALOR.Core.Time
{
    public static class RoundExtensions
    {
        /// <summary>
        /// The day a round lies in (day 1 holds rounds 0 to 479).
        /// </summary>
        public static int ToDay(this int round)
        {
            return round / Tick.RoundsPerDay + 1;
        }
    }
}
