/*
 * Binds the central rock element. Initialize looks up the rock painting and clock children. Bind
 * then routes a left click anywhere on the template to the view model. It also drives the
 * painting's classes and the clock's tooltip from the view model's streams.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.MainControlBar.CentralRock
{
    public class CentralRockView : View<CentralRockViewModel>
    {
        private VisualElement _rockPainting;
        private VisualElement _clock;
        
        protected override void Initialize()
        {
            _rockPainting = TemplateRoot.Q("rock-painting");
            _clock = TemplateRoot.Q("clock");
        }

        public override IDisposable Bind(CentralRockViewModel viewModel)
        {
            TemplateRoot.BindLeftClick(viewModel.CentralRockClick).AddTo(this);
            _rockPainting.BindClasses(viewModel.RockPaintingClass).AddTo(this);
            _clock.BindTooltip(viewModel.RockPaintingDescription).AddTo(this);
            return this;
        }
    }
}
