namespace RALVALOR.Core.Scenes
{
    public static class SceneLoaderTimings
    {
        /// <summary>
        /// How long the transition overlay takes to fade in before the next scene is loaded.
        /// </summary>
        public static float FadeDurationInMilliseconds => 500f;

        /// <summary>
        /// How many frames the entered scene runs before the transition overlay fades out.
        /// </summary>
        public static int FadeOutDelayInFrames => 3;
    }
}
