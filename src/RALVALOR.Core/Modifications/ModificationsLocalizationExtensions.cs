using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Localization
{
    public static class ModificationsLocalizationExtensions
    {
        /// <summary>
        /// One line per modification: its source and its value times the factor (empty when there is none).
        /// </summary>
        public static string Localize(this IEnumerable<Modification> modifications, float factor = 1)
        {
            return string.Join("\n", modifications.Select(modification =>
                $"- {LocalizeName(modification)}: {(modification.Value * factor).ToString("+0.##;-0.##", CultureInfo.InvariantCulture)}"));
        }

        private static string LocalizeName(Modification modification)
        {
            return modification.Name?.Localize() ?? modification.Id.ToString();
        }
    }
}
