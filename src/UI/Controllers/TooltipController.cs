/*
 * Creates one tooltip panel at initialization, registers its tooltip element as the global
 * tooltip, and moves it beside the mouse cursor every frame. A height-driven class binding
 * switches a short style on and off. Dispose clears the global registration.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.Controllers
{
    public class TooltipController : Controller, IInitializable, IDisposable
    {
        private static readonly Vector2 TooltipDistance = new(30, 0);

        public void Initialize()
        {
            CreateUiElementInstance();
        }
        
        protected override void OnUiElementCreated()
        {
            Tooltip = Root.Q("tooltip");
            Tooltip.BindClass(resolvedStyle =>
            {
                var isShort = Tooltip.ClassListContains("short");
                // Below 130 the element gets short. From 130 up to but not including 150 it keeps
                // short only if it already has it. At 150 and above it gets no class. So a short
                // tooltip measuring 140 stays short, and a plain one measuring 140 stays plain.
                return resolvedStyle.height switch
                {
                    >= 130 and < 150 when isShort => "short",
                    < 130 => "short",
                    _ => string.Empty
                };
            }).AddTo(UIDocumentGameObject);

            Tooltip.SetupGlobalTooltip();
        }

        /// <summary>
        /// Tooltip is null until the element is created, so the ?. skips positioning before then.
        /// The offset keeps the tooltip 30 units to the right of the cursor.
        /// </summary>
        protected void Update() => Tooltip?.PositionNextTo(ScreenToPanel(Input.mousePosition), TooltipDistance);

        public VisualElement Tooltip { get; private set; }

        /// <summary>
        /// Input.mousePosition has its origin at the bottom left while panel coordinates start at
        /// the top, so y is flipped with Screen.height before conversion.
        /// </summary>
        private Vector2 ScreenToPanel(Vector3 mousePosition) => RuntimePanelUtils.ScreenToPanel(Tooltip.panel, new Vector2(mousePosition.x, Screen.height - mousePosition.y));
        
        public void Dispose() => TooltipExtensions.SetupGlobalTooltip(null);
    }
}
