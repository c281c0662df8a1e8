/*
 * Turns loca keys into text, optionally formatted with smart arguments, and tells whether a key
 * exists.
 */
namespace RALVALOR.Core.Localization
{
    public interface ILocalizer
    {
        string Localize(LocaKey locaKey);
        string Format(LocaKey locaKey, object smartArg);
        string Format(LocaKey locaKey, params object[] smartArgs);
        bool Exists(LocaKey locaKey);
    }
}
