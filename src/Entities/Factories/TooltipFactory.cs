/*
 * Builds named tooltips that use the tooltip controller's shared Tooltip view.
 */
namespace RALVALOR.Game.Entities.Factories {
    using System;
    using Game.UI;
    using Zenject;
    using Game.UI.Controllers;

    public class TooltipFactory : IFactory<Func<string>, TooltipType, string, Tooltip> {
        private readonly TooltipController _tooltipController;

        [Inject]
        public TooltipFactory(TooltipController tooltipController) {
            _tooltipController = tooltipController;
        }

        public Tooltip Create(Func<string> textFunc, TooltipType type, string name) {
            // Text is passed as a function rather than a fixed string; Name is set after
            // construction.
            return new Tooltip(type, _tooltipController.Tooltip, textFunc) {
                Name = name,
            };
        }
    }
}
