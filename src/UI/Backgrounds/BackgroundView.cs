/*
 * On each bind, the view first strips every background style class from the template root, one
 * class per BackgroundId value. It then starts a fade to black and back with a duration argument
 * of 0.3, driven by the style class names the view model emits. The fade's subscription lives as
 * long as the view.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Backgrounds;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util.UiToolkit.Extensions;

namespace RALVALOR.Game.UI.Backgrounds
{
    public class BackgroundView : View<BackgroundViewModel>
    {
        /// <summary>
        /// Nothing to cache, because the view works on TemplateRoot directly.
        /// </summary>
        protected override void Initialize()
        {
        }

        public override IDisposable Bind(BackgroundViewModel viewModel)
        {
            TemplateRoot.RemoveFromClassList(Enums.GetValues<BackgroundId>().Select(id => id.ToBackgroundStyleClassName()));
            TemplateRoot.FadeBackgroundToBlackAndBack(0.3f, viewModel.BackgroundStyleClassName).AddTo(this);

            return this;
        }
    }
}
