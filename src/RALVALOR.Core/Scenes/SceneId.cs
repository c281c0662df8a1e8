/*
 * Lists the game's scenes and maps each one to the audio events for entering and leaving it.
 */
using RALVALOR.Core.Audio.Fabric;

namespace RALVALOR.Core.Scenes
{
    /// <summary>
    /// The scenes of the game; the name of a value is the name of its scene.
    /// </summary>
    public enum SceneId
    {
        /// <summary>
        /// SceneLoader loads a scene by this member's name, so renaming a member requires renaming
        /// its scene.
        /// </summary>
        Intro,
        MainMenu,
        Main
    }

    public static class SceneIdExtensions
    {
        public static FabricEventName ToEnterSceneFabricEventName(this SceneId sceneId)
        {
            // The discard covers Main and any value added later, giving them the Main events.
            return sceneId switch
            {
                SceneId.Intro => FabricEventName.MUS_Intro_Enter,
                SceneId.MainMenu => FabricEventName.MUS_MainMenu_Enter,
                _ => FabricEventName.MUS_Main_Enter
            };
        }

        public static FabricEventName ToExitSceneFabricEventName(this SceneId sceneId)
        {
            return sceneId switch
            {
                SceneId.Intro => FabricEventName.MUS_Intro_Exit,
                SceneId.MainMenu => FabricEventName.MUS_MainMenu_Exit,
                _ => FabricEventName.MUS_Main_Exit
            };
        }
    }
}
