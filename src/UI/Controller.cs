/*
 * Hosts one UI Toolkit document per controller. CreateUiElementInstance gets a UIDocument from the
 * injected factory, parents its game object under this component, exposes its root as Root and
 * wires shared behaviours onto it. Subclasses hook in through OnUiElementCreated and
 * OnUiElementDestroyed, and choose ManualOnload and DestroyMode. DestroyUiElementInstance removes
 * the document either at once or after a USS transition, then raises OnUIDestroyed.
 */
using System;
using System.Diagnostics;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using UnityEngine.UIElements;
using Zenject;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.UI
{
    public class Controller : MonoBehaviour
    {
        /// <summary>
        /// Times only the synchronous wiring in CreateUiElementInstance. Restart resets it on each
        /// call, so every creation reports its own duration.
        /// </summary>
        private readonly Stopwatch _uiElementBindingStopwatch = new();
        /// <summary>
        /// Assigned on each CreateUiElementInstance call, so it is null until a UI has been
        /// created.
        /// </summary>
        private Logger _logger;

        [Inject]
        private UIDocumentFactory _uiDocumentFactory;

        protected GameObject UIDocumentGameObject;
        public VisualElement Root { get; private set; }
        
        public event UIDestroyedHandler OnUIDestroyed;

        protected virtual void OnUiElementCreated()
        {
        }

        protected virtual void OnUiElementDestroyed()
        {
        }

        protected virtual void CreateUiElementInstance()
        {
            _logger = LoggerFactory.GetLogger(GetType());

            var uiDocument = _uiDocumentFactory.Create();
            UIDocumentGameObject = uiDocument.gameObject;
            UIDocumentGameObject.SetParent(gameObject);
            Root = uiDocument.rootVisualElement;

            _uiElementBindingStopwatch.Restart();

            OnUiElementCreated();

            // By default 'onload' is added one frame after creation rather than at once, so styles
            // keyed to that class apply only after the first frame. Subclasses returning true from
            // ManualOnload are left to add it themselves.
            if (!ManualOnload)
            {
                Root
                    .DoOnNextFrame(element => element.AddToClassList("onload"))
                    .AddTo(UIDocumentGameObject);
            }

            // Each AddTo ties the returned subscription to the document game object, so it is
            // disposed when that object is destroyed.
            TransitionCycleInitializer
                .Initialize(Root)
                .AddTo(UIDocumentGameObject);
            
            RightClickDisabledInitializer
                .Initialize(Root)
                .AddTo(UIDocumentGameObject);
            
            ScrollViewSpeedAdjustment
                .Initialize(Root);
                
            TextFieldBlinkingCursor
                .Initialize(Root)
                .AddTo(UIDocumentGameObject);
            
            OnHoverSfxInitializer
                .Initialize(Root)
                .AddTo(UIDocumentGameObject);

            OnScrollSfxInitializer
                .Initialize(Root)
                .AddTo(UIDocumentGameObject);

            UnityUpgradePaddingIssuesDetectionInitializer
                .Initialize(Root)
                .AddTo(UIDocumentGameObject);

            _uiElementBindingStopwatch.Stop();
            _logger.LogDebug($"Binding took {_uiElementBindingStopwatch.ElapsedMilliseconds}ms");
        }

        protected virtual void DestroyUiElementInstance()
        {
            switch (DestroyMode)
            {
                case ControllerUiElementDestroyMode.Immediate:
                    DoDestroyUiElementInstance();
                    break;

                // The subscription is made before 'unload' is added so the transition that the
                // class change starts is already watched. Destruction waits for a transition end
                // on the element named 'root'; if no transition runs, the document stays.
                case ControllerUiElementDestroyMode.AddUnload:
                    Root
                        .Q("root")
                        .OnTransitionEndAsObservable()
                        .Subscribe(_ => DoDestroyUiElementInstance())
                        .AddTo(UIDocumentGameObject);
                    Root.AddToClassList("unload");
                    break;

                // Works like AddUnload, but the exit transition is started by taking away the
                // 'onload' class added at creation.
                case ControllerUiElementDestroyMode.RemoveOnload:
                    Root
                        .Q("root")
                        .OnTransitionEndAsObservable()
                        .Subscribe(_ => DoDestroyUiElementInstance())
                        .AddTo(UIDocumentGameObject);
                    Root.RemoveFromClassList("onload");
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void DoDestroyUiElementInstance()
        {
            Destroy(UIDocumentGameObject);
            // Cleared right after Destroy, before the subclass hook and the event run.
            UIDocumentGameObject = null;
            OnUiElementDestroyed();
            OnUIDestroyed?.Invoke();
        }

        protected virtual bool ManualOnload => false;

        protected virtual ControllerUiElementDestroyMode DestroyMode => ControllerUiElementDestroyMode.Immediate;

        /// <summary>
        /// Also removes the document when this component itself is destroyed, without raising
        /// OnUIDestroyed.
        /// </summary>
        public void OnDestroy()
        {
            Destroy(UIDocumentGameObject);
        }
    }
}
