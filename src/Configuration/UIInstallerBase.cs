/*
 * Zenject installer base that registers the shared UI Toolkit dialog setup: single instances of
 * the dialog factories and of UIDialogs, plus dialog controllers that are created fresh on each
 * resolve as components on new GameObjects under uiParent. Each controller, and UIDocumentFactory,
 * gets its layout asset through conditional bindings, and only UIDocumentFactory receives the
 * style sheet and uiParent's transform. Subclasses can call BindController and BindViewFactory to
 * register more screens in the same way.
 */
using RALVALOR.Game.UI;
using RALVALOR.Game.UI.Dialogs;
using RALVALOR.Game.UI.Dialogs.ConfirmationDialog;
using RALVALOR.Game.UI.Dialogs.TextInputDialog;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.UI.Dialogs.AcknowledgeDialog;
using RALVALOR.Game.Util;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using System;
using UnityEngine;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.Configuration
{
    [Serializable]
    public abstract class UIInstallerBase : MonoInstaller
    {
        [SerializeField] protected GameObject uiParent;

        [SerializeField] private VisualTreeAsset confirmationDialog;
        [SerializeField] private VisualTreeAsset textFieldDialog;
        [SerializeField] private VisualTreeAsset acknowledgeDialog;

        [Header("Panel Settings")]
        [SerializeField] private PanelSettings panelSettings;
        [SerializeField] private StyleSheet stylesStyleSheet;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<ConfirmationDialogFactory>()
                .AsSingle();

            Container.BindInterfacesAndSelfTo<TextFieldDialogFactory>()
                .AsSingle();

            Container.BindInterfacesAndSelfTo<AcknowledgeDialogFactory>()
                .AsSingle();

            Container.BindInterfacesAndSelfTo<UIDialogs>()
                .AsSingle();

            BindController<ConfirmationDialogController>(confirmationDialog)
                .AsTransient();

            BindController<TextFieldDialogController>(textFieldDialog)
                .AsTransient();

            BindController<AcknowledgeDialogController>(acknowledgeDialog)
                .AsTransient();

            Container.BindInterfacesAndSelfTo<UiToolkitDiContainerHolder>()
                .AsSingle();

            // This binding has no condition, so any class resolved from this container that asks
            // for PanelSettings gets the serialized instance.
            Container.Bind<PanelSettings>()
                .FromInstance(panelSettings);

            Container.Bind<StyleSheet>()
                .FromInstance(stylesStyleSheet)
                .AsSingle()
                .WhenInjectedInto<UIDocumentFactory>();
            
            // The factory is transient, so every class that asks for it gets a new one, injected
            // with the style sheet and the parent Transform bound for it here.
            Container.Bind<UIDocumentFactory>()
                .AsTransient();

            // uiParent must be assigned in the Inspector, because its transform is read here while
            // the bindings are installed rather than when the factory is resolved.
            Container.Bind<Transform>()
                .FromInstance(uiParent.transform)
                .AsCached()
                .WhenInjectedInto<UIDocumentFactory>();
        }

        /// <summary>
        /// Returns the scope binder so the caller chooses the lifetime; InstallBindings uses
        /// AsTransient, which gives a new controller and a new GameObject on each resolve.
        /// </summary>
        protected ScopeConcreteIdArgConditionCopyNonLazyBinder BindController<T>(VisualTreeAsset visualTreeAsset)
            where T : Controller
        {
            // The layout asset is bound only for UIDocumentFactory and for the controller type T,
            // so these injections do not go to unrelated classes.
            Container.Bind<VisualTreeAsset>()
                .FromInstance(visualTreeAsset)
                .AsCached()
                .WhenInjectedInto<UIDocumentFactory, T>();

            return Container.BindInterfacesAndSelfTo<T>()
                .FromNewComponentOn(_ =>
                {
                    // The GameObject is named after the controller type and parented under
                    // uiParent, so the controllers share one place in the hierarchy.
                    GameObject go = new(typeof(T).Name);
                    go.SetParent(uiParent);
                    return go;
                });
        }

        /// <summary>
        /// Registers one ViewFactory for the view type and gives only that factory the layout
        /// asset; unlike BindController, it creates no GameObject.
        /// </summary>
        protected void BindViewFactory<T>(VisualTreeAsset visualTreeAsset) where T : IView, new()
        {
            Container.Bind<ViewFactory<T>>()
                .AsSingle();

            Container.Bind<VisualTreeAsset>()
                .FromInstance(visualTreeAsset)
                .AsCached()
                .WhenInjectedInto<ViewFactory<T>>();
        }
    }
}
