/*
 * Builds the title and name localization keys of one credits line from a shared prefix, together
 * with the name of the layout element that shows the line.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

namespace RALVALOR.Game.UI.Credits
{
    public readonly struct CreditEntry
    {
        private readonly LocaKey _titleLocaKey;
        private readonly LocaKey _nameLocaKey;
        
        public CreditEntry(string locaKeyPrefix)
        {
            _titleLocaKey = new LocaKey(TableReferenceId.Credits, locaKeyPrefix + ".title");
            _nameLocaKey = new LocaKey(TableReferenceId.Credits, locaKeyPrefix + ".name");
            // Dots become hyphens, so a prefix such as group.member-1 gives the element name
            // group-member-1.
            ElementName = locaKeyPrefix.Replace(".", "-");
        }

        /// <summary>
        /// Localized and uppercased anew on every read.
        /// </summary>
        public string Title => _titleLocaKey.Localize().ToAllcaps();
        public string Name => _nameLocaKey.Localize();
        public string ElementName { get; }
    }
}
