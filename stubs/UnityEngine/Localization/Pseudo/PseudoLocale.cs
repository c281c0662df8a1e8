// Stand-in for Unity Localization (UnityEngine.Localization.Pseudo.PseudoLocale): accents, expands and brackets text, see README.md.
using System.Text;

namespace UnityEngine.Localization.Pseudo
{
    // A locale line "<code>-pseudo" in locales.txt makes one; it reads the tables of <code>.
    public class PseudoLocale : Locale
    {
        private const string Suffix = "-pseudo";
        private const string Plain = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string Accented = "áƀçđéƒĝĥíĵķĺɱñóƥǫŕšţúṽŵẋýžÁƁÇĐÉƑĜĤÍĴĶĹṀÑÓƤǪŔŠŢÚṼŴẊÝŽ";

        internal PseudoLocale(LocaleIdentifier identifier) : base(identifier)
        {
            string code = identifier.Code;
            SourceIdentifier = new LocaleIdentifier(code.Substring(0, code.Length - Suffix.Length));
        }

        internal static bool IsPseudoCode(string code)
        {
            return code.Length > Suffix.Length && code.EndsWith(Suffix, System.StringComparison.OrdinalIgnoreCase);
        }

        // The locale whose tables this pseudo-locale shows.
        internal LocaleIdentifier SourceIdentifier { get; }

        public override string LocaleName => $"Pseudo-Locale ({SourceIdentifier.Code})";

        // Letters get accents, rich-text tags <...> stay as they are, the text grows by about 30% ('~' padding)
        // and is put in [ ] so cut-off and untranslated text show.
        public string GetPseudoString(string input)
        {
            if (input == null)
            {
                return null;
            }

            StringBuilder builder = new StringBuilder(input.Length * 2 + 2);
            builder.Append('[');
            int visible = 0;
            bool inTag = false;
            foreach (char c in input)
            {
                if (c == '<')
                {
                    inTag = true;
                }

                if (inTag)
                {
                    builder.Append(c);
                    if (c == '>')
                    {
                        inTag = false;
                    }

                    continue;
                }

                int index = Plain.IndexOf(c);
                builder.Append(index >= 0 ? Accented[index] : c);
                if (!char.IsWhiteSpace(c))
                {
                    visible++;
                }
            }

            builder.Append('~', (visible * 3 + 9) / 10);
            builder.Append(']');
            return builder.ToString();
        }
    }
}
