/*
 * Shows the credits screen on demand and closes it on Escape. Open creates the element and stamps
 * its creation time. Creation binds the view and brings it to the front. HandleEscape plays the
 * cancel sound and then destroys the element.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Credits
{
    public class CreditsController : Controller, IEscapeKeyHandlingController
    {
        protected override void OnUiElementCreated()
        {
            Root.As<CreditsView>().Bind(new CreditsViewModel()).AddTo(this);
            Root.BringToFront();
        }

        private void Close() => DestroyUiElementInstance();

        public void Open()
        {
            CreateUiElementInstance();
            this.SetCreationTime();
        }

        /// <summary>
        /// True only while the element exists, that is, between Open and Close.
        /// </summary>
        public bool CanHandleEscape => UIDocumentGameObject != null;

        public void HandleEscape()
        {
            FabricEventManager.PostEvent(FabricEventName.PressCancelButton, global::Fabric.EventAction.PlaySound);
            Close();
        }
        
        public float CreationTime { get; set; }

        protected override ControllerUiElementDestroyMode DestroyMode => ControllerUiElementDestroyMode.RemoveOnload;
    }
}
