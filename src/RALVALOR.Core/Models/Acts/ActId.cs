using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Acts
{
    public enum ActId
    {

    }

    public static class ActIdExtensions
    {
        public static LocaKey ToNameLocaKey(this ActId value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"act.{value}.name");
        }

        public static LocaKey ToCaptionLocaKey(this ActId value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"act.{value}.caption");
        }

        public static LocaKey ToDescriptionLocaKey(this ActId value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"act.{value}.description");
        }
    }
}
