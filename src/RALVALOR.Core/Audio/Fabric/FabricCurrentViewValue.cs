/*
 * Enumerates named values for the current view in the Fabric audio setup.
 */
namespace RALVALOR.Core.Audio.Fabric
{
    public enum FabricCurrentViewValue
    {
        FABRIC_CURRENTVIEW_MAIN,
        FABRIC_CURRENTVIEW_EVENT,
        __Default,
        Menu,
        Default,
        StrategyView,
        End_Of_Demo,
        Game_Over,
    }
}
