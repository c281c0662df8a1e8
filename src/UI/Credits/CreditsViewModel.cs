/*
 * Holds the credit entries, each built from a localization key prefix, and exposes an Entries
 * sequence for the credits view to read.
 */
using System.Collections.Generic;
using System.Linq;

namespace RALVALOR.Game.UI.Credits
{
    public class CreditsViewModel
    {
        public IEnumerable<CreditEntry> Entries => Enumerable.Empty<CreditEntry>();

        /// <summary>
        /// Entries are grouped by the first segment of their prefix and listed in display order.
        /// Each prefix resolves to .title and .name keys in the credits table and to an element
        /// name with dots replaced by hyphens. For example, jalmerix.member-1 gives the keys
        /// jalmerix.member-1.title and jalmerix.member-1.name and the element jalmerix-member-1.
        /// Renaming a prefix therefore means renaming both keys and the layout element. Building
        /// the list performs no lookup, because CreditEntry localizes only when Title or Name is
        /// read.
        /// </summary>
        private static readonly IList<CreditEntry> StaticEntries = new List<CreditEntry>
        {
            new("jalmerix.a-game-from"),
            new("jalmerix.member-1"),
            new("jalmerix.member-2"),
            new("jalmerix.member-3"),
            new("jalmerix.member-4"),
            new("jalmerix.member-5"),
            new("jalmerix.member-6"),
            new("jalmerix.member-7"),

            new("funding.mfg"),
            new("funding.bmwk"),

            new("freelancer.member-1"),
            new("freelancer.member-2"),
            new("freelancer.member-3"),
            new("freelancer.member-4"),
            new("freelancer.member-5"),
            new("freelancer.member-6"),

            new("solvitix.member-1"),
            new("solvitix.member-2"),
            new("solvitix.member-3"),
            new("solvitix.member-4"),
            new("solvitix.member-5"),
            new("solvitix.member-6"),
            new("solvitix.member-7"),
            new("solvitix.member-8"),
            new("solvitix.member-9"),
            new("solvitix.member-10"),
            new("solvitix.member-11"),
            new("solvitix.member-12"),
            new("solvitix.member-13"),
            new("solvitix.member-14"),
            new("solvitix.member-15"),
            new("solvitix.member-16"),
            new("solvitix.member-17"),
            new("solvitix.member-18"),
            new("solvitix.member-19"),
            new("solvitix.member-20"),
            new("solvitix.member-21"),
            new("solvitix.member-22"),

            new("roboto.localization-by"),
            new("roboto.member-1"),
            new("roboto.member-2"),
            new("roboto.french-translation"),
            new("roboto.german-translation"),
            new("roboto.spanish-translation"),
            new("roboto.simplified-chinese-translation"),
            new("roboto.japanese-translation"),

            new("pingle.qa-by"),
            new("pingle.member-1"),
            new("pingle.member-2"),
            new("pingle.member-3"),
            new("pingle.member-4"),
            new("pingle.member-5"),

            new("unity.special-thanks"),
            new("unity.member-1"),
            new("unity.member-2"),
            new("unity.member-3"),
            new("unity.member-4")
        };
    }
}
