namespace RALVALOR.Core.Models.Quadrants
{
    public static class QuadrantIdRegister
    {
        /// <summary>
        /// The quadrant of the tribe's home.
        /// </summary>
        public static QuadrantId Main => QuadrantId.Center;
    }
}
