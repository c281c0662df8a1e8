/*
 * Gives the scene transition its localized loading text and a fade duration in milliseconds, taken
 * from SceneLoaderTimings.
 */
#nullable enable

using RALVALOR.Core;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Scenes;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SceneTransition
{
    public class SceneTransitionViewModel
    {
        public string LoadingLabel => LocaKeys.Loading.Localize() + "...";
        public TimeValue TransitionDuration => new(SceneLoaderTimings.FadeDurationInMilliseconds, TimeUnit.Millisecond);
    }
}
