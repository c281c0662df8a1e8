using RALVALOR.Core.Attributes;

namespace RALVALOR.Core.Localization
{
    public static class FearColorizeExtensions
    {
        public static string ColorizeFear(this float fear)
        {
            return AttributeColorizeExtensions.Colorize(fear.ToString("0"), fear >= AttributeColorizeExtensions.HighValue);
        }
    }
}
