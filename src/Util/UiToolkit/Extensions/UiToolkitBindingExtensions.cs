/*
 * Binds UI Toolkit elements to observables, actions and UI events, and hands back an IDisposable
 * for each binding so a view can end them all together. Observable values are moved to the main
 * thread with SmartObserveOnMainThread before they touch an element. Event handlers are wrapped by
 * RegisterCallbackAsDisposable, which registers a callback and unregisters it on disposal with the
 * same trickle-down phase. OnEventAsObservable turns those events into observables, and the
 * geometry, transition and mouse-over helpers are built on it; the class and style bindings then
 * combine these pieces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit.Extensions {
    public static class UiToolkitBindingExtensions {
        /// <summary>
        /// Wraps an existing element in a new view. The template root is set first, then the query
        /// attributes are resolved against it, and only then is the view injected, if
        /// UiToolkitDiContainerHolder holds a container; without a container the view gets no
        /// injection.
        /// </summary>
        public static T As<T>(this VisualElement element) where T : IView, new() {
            var view = new T();
            view.TemplateRoot = element;
            view.ResolveQueryAttributes();
            UiToolkitDiContainerHolder.Container?.Inject(view);
            return view;
        }

        [MustUseReturnValue]
        public static IDisposable Bind(this TextElement textElement, IObservable<string> text) {
            return text.SmartObserveOnMainThread().Subscribe(value => textElement.text = value);
        }

        [MustUseReturnValue]
        public static IDisposable Bind(this Button button, Action action) {
            // The same action delegate is added and removed, so disposal detaches exactly this
            // handler.
            button.clicked += action;
            return Disposable.Create(() => button.clicked -= action);
        }

        [MustUseReturnValue]
        public static IDisposable Bind(this Button button, Func<IDisposable> action) {
            var disposables = new CompositeDisposable();
            // Each click keeps the disposable returned by action in the composite together with
            // the click handler, so disposing the result detaches the handler and ends everything
            // the clicks started.
            button.Bind(() => { action().AddTo(disposables); }).AddTo(disposables);
            return disposables;
        }

        [MustUseReturnValue]
        public static IDisposable Bind(this Button button, Action action, params KeyCode[] keyCodes) {
            // A click, or a listed key pressed in a frame, runs action. The keys are polled with
            // Input.GetKeyDown on every update, and Any stops at the first key that is down, so
            // several keys pressed in one frame still run action only once.
            return new CompositeDisposable(
                button.Bind(action),
                Observable.EveryUpdate()
                    .Where(_ => keyCodes.Any(Input.GetKeyDown))
                    .Subscribe(_ => action()));
        }

        [MustUseReturnValue]
        public static IDisposable Bind<T>(this BaseField<T> field, Action<T> onValueChanged) {
            // The callback is kept so that the same instance is unregistered.
            EventCallback<ChangeEvent<T>> callback = evt => onValueChanged(evt.newValue);
            field.RegisterValueChangedCallback(callback);
            return Disposable.Create(() => field.UnregisterValueChangedCallback(callback));
        }

        [MustUseReturnValue]
        public static IDisposable Bind<T>(this BaseField<T> field, IObservable<T> value, Action<T> onValueChanged) {
            // Model values are set without notification, so only changes made in the field reach
            // onValueChanged and a pushed value does not echo back.
            return new CompositeDisposable(
                value.SmartObserveOnMainThread().Subscribe(newValue => field.SetValueWithoutNotify(newValue)),
                field.Bind(onValueChanged));
        }

        [MustUseReturnValue]
        public static IDisposable Bind(this DropdownField dropdownField, Action<int> onIndexChanged) {
            // The new string is ignored; the field's index is read after the value has changed and
            // is handed on.
            return dropdownField.Bind((string _) => onIndexChanged(dropdownField.index));
        }

        [MustUseReturnValue]
        public static IDisposable BindLabel<T>(this BaseField<T> field, IObservable<string> label) {
            return label.SmartObserveOnMainThread().Subscribe(value => field.label = value);
        }

        /// <summary>
        /// Keeps the choices of the dropdown in step. Without hideChoicesWhenSettingValue the selected index is kept and
        /// the shown value follows the new choices (e.g. a new language); with it the value set by the caller stays as it is.
        /// </summary>
        [MustUseReturnValue]
        public static IDisposable BindChoices(this DropdownField dropdownField, IObservable<List<string>> choices, bool hideChoicesWhenSettingValue) {
            return choices.SmartObserveOnMainThread().Subscribe(value => {
                // The index is taken before the choices are replaced, e.g. index 1 with new
                // choices ["A", "B"] shows "B"; an index of -1, or one past the end of the new
                // list, leaves the value alone.
                var index = dropdownField.index;
                dropdownField.choices = value;

                if (!hideChoicesWhenSettingValue && index >= 0 && index < value.Count) {
                    dropdownField.SetValueWithoutNotify(value[index]);
                }
            });
        }

        [MustUseReturnValue]
        public static IDisposable BindClass(this VisualElement element, IObservable<Tuple<string, bool>> className) {
            // Item1 is the class name and Item2 says whether the element has it.
            return className.SmartObserveOnMainThread().Subscribe(value => element.EnableInClassList(value.Item1, value.Item2));
        }

        [MustUseReturnValue]
        public static IDisposable BindClass(this VisualElement element, IObservable<string> className) {
            // Holds the class set last, so the next value can replace it; null or empty values add
            // nothing and, once replaced, remove nothing.
            string currentClassName = null;

            return className.SmartObserveOnMainThread().Subscribe(value => {
                if (!string.IsNullOrEmpty(currentClassName)) {
                    element.RemoveFromClassList(currentClassName);
                }

                if (!string.IsNullOrEmpty(value)) {
                    element.AddToClassList(value);
                }

                currentClassName = value;
            });
        }

        [MustUseReturnValue]
        public static IDisposable BindClass(this VisualElement element, IObservable<string> className, Predicate<string> classNamesToRemove) {
            return className.SmartObserveOnMainThread().Subscribe(value => {
                // Every class matching the predicate is removed before value is added, so value
                // itself may be removed and added again.
                element.RemoveFromClassList(classNamesToRemove);
                element.AddToClassList(value);
            });
        }

        [MustUseReturnValue]
        public static IDisposable BindClass(this VisualElement element, Func<IResolvedStyle, string> className) {
            // The class name is worked out again from the resolved style on each geometry change
            // and goes through the single-class BindClass, so the class chosen for the previous
            // layout is removed.
            return element.BindClass(element.OnGeometryChangedAsObservable().Select(_ => className(element.resolvedStyle)));
        }

        [MustUseReturnValue]
        public static IDisposable BindClasses(this VisualElement element, IObservable<IEnumerable<Tuple<string, bool>>> classNames) {
            return classNames.SmartObserveOnMainThread().Subscribe(values => element.EnableInClassList(values));
        }

        [MustUseReturnValue]
        public static IDisposable BindClasses(this VisualElement element, IObservable<IEnumerable<string>> classNames) {
            IEnumerable<string> currentClassNames = Array.Empty<string>();

            return classNames.SmartObserveOnMainThread().Subscribe(values => {
                // The names are copied to an array so the next update removes exactly the set
                // added now, even if the source sequence is lazy or changes later.
                var newClassNames = values.ToArray();
                element.RemoveFromClassList(currentClassNames);
                element.AddToClassList(newClassNames);
                currentClassNames = newClassNames;
            });
        }

        [MustUseReturnValue]
        public static IDisposable BindDisplay(this VisualElement element, IObservable<bool> display) {
            return display.SmartObserveOnMainThread().Subscribe(value => element.SetDisplay(value));
        }

        [MustUseReturnValue]
        public static IDisposable BindVisibility(this VisualElement element, IObservable<bool> visible) {
            return visible.SmartObserveOnMainThread().Subscribe(value => element.SetVisibility(value));
        }

        [MustUseReturnValue]
        public static IDisposable BindEnabled(this VisualElement element, IObservable<bool> enabled) {
            return enabled.SmartObserveOnMainThread().Subscribe(value => element.SetEnabled(value));
        }

        [MustUseReturnValue]
        public static IDisposable BindOpacity(this VisualElement element, IObservable<float> opacity) {
            return opacity.SmartObserveOnMainThread().Subscribe(value => element.SetOpacity(value));
        }

        [MustUseReturnValue]
        public static IDisposable BindScale(this VisualElement element, IObservable<Vector2> scale) {
            return scale.SmartObserveOnMainThread().Subscribe(value => element.SetScale(value));
        }

        [MustUseReturnValue]
        public static IDisposable BindRotation(this VisualElement element, IObservable<float> angleInDegree) {
            return angleInDegree.SmartObserveOnMainThread().Subscribe(value => element.SetRotation(value));
        }

        [MustUseReturnValue]
        public static IDisposable BindTranslationPixel(this VisualElement element, IObservable<Vector2> translation) {
            return translation.SmartObserveOnMainThread().Subscribe(value => element.TranslatePixel(value));
        }

        [MustUseReturnValue]
        public static IDisposable BindTopInPercent(this VisualElement element, IObservable<float> top) {
            // The value is a percentage of the parent, e.g. 25 sets top to 25%.
            return top.SmartObserveOnMainThread().Subscribe(value => element.style.top = Length.Percent(value));
        }

        [MustUseReturnValue]
        public static IDisposable BindLeftInPercent(this VisualElement element, IObservable<float> left) {
            return left.SmartObserveOnMainThread().Subscribe(value => element.style.left = Length.Percent(value));
        }

        [MustUseReturnValue]
        public static IDisposable BindStyle<T>(this VisualElement element, IObservable<T> value, Action<VisualElement, T> setStyle) {
            // setStyle gets the element with each value, for styles that have no dedicated
            // binding.
            return value.SmartObserveOnMainThread().Subscribe(newValue => setStyle(element, newValue));
        }

        [MustUseReturnValue]
        public static IDisposable BindWithTransition(this Label label, IObservable<string> text, int fadeOutDurationInMs = 100, int fadeInDurationInMs = 150) {
            // Skip(1) lets the first text appear at once and fades in every later one.
            return label.BindWithTransition(text, text.Skip(1).AsUnitObservable(), fadeOutDurationInMs, fadeInDurationInMs);
        }

        /// <summary>
        /// Keeps the text of the label in step; the first text after the transition observable fired fades the label out,
        /// changes the text and fades it in again.
        /// </summary>
        [MustUseReturnValue]
        public static IDisposable BindWithTransition(this Label label, IObservable<string> text, IObservable<Unit> transition, int fadeOutDurationInMs = 100, int fadeInDurationInMs = 150) {
            // State shared by both subscriptions: whether the next text should fade, whether a
            // fade is running, the newest text and the scheduled fade-in.
            var transitionRequested = false;
            var fading = false;
            string pendingText = null;
            IVisualElementScheduledItem fadeIn = null;

            // Limits the label's transition to opacity, which the fade-out and fade-in set.
            label.SetTransitionProperty("opacity");

            return new CompositeDisposable(
                transition.SmartObserveOnMainThread().Subscribe(_ => transitionRequested = true),
                text.SmartObserveOnMainThread().Subscribe(value => {
                    // Stored before the checks, so a text that arrives mid-fade replaces the one
                    // the fade-in will show.
                    pendingText = value;

                    if (fading) {
                        return;
                    }

                    // Without a pending transition the text is set at once; a transition request
                    // made during a fade stays set for the next text.
                    if (!transitionRequested) {
                        label.text = value;
                        return;
                    }

                    transitionRequested = false;
                    fading = true;
                    // Durations are given in milliseconds but set in seconds, e.g. 100 ms becomes
                    // 0.1 s, and the fade-in is scheduled after the same 100 ms so it starts as
                    // the fade-out ends.
                    label.SetTransitionDuration(fadeOutDurationInMs / 1000f);
                    label.SetOpacity(0f);
                    // Runs on the label's scheduler, shows the newest pending text and fades back
                    // in with the fade-in duration.
                    fadeIn = label.schedule.Execute(() => {
                        fading = false;
                        label.text = pendingText;
                        label.SetTransitionDuration(fadeInDurationInMs / 1000f);
                        label.SetOpacity(1f);
                    }).StartingIn(fadeOutDurationInMs);
                }),
                Disposable.Create(() => fadeIn?.Pause()));
        }

        /// <summary>
        /// Sets the first background class at once; every later one fades the background image to black, swaps the class
        /// and fades back.
        /// </summary>
        [MustUseReturnValue]
        public static IDisposable FadeBackgroundToBlackAndBack(this VisualElement element, float durationInSeconds, IObservable<string> backgroundStyleClassName) {
            // The class shown now; it stays null until the first class arrives, and that class is
            // added without a fade.
            string currentClassName = null;
            IVisualElementScheduledItem fadeBack = null;

            // Only the background image tint is transitioned, over durationInSeconds in both
            // directions.
            element.SetTransitionProperty("-unity-background-image-tint-color");
            element.SetTransitionDuration(durationInSeconds);

            return new CompositeDisposable(
                backgroundStyleClassName.SmartObserveOnMainThread().Subscribe(className => {
                    // A new class cancels a swap still waiting, so when several classes arrive
                    // within one fade only the last is applied, and currentClassName still names
                    // the class to remove.
                    fadeBack?.Pause();

                    if (currentClassName == null) {
                        element.AddToClassList(className);
                        currentClassName = className;
                        return;
                    }

                    // Fades the tint to black; after the same time in milliseconds (e.g. 0.5 s
                    // gives 500 ms) the classes are swapped and the tint fades back to white.
                    element.SetUnityBackgroundImageTintColor(Color.black);
                    fadeBack = element.schedule.Execute(() => {
                        element.RemoveFromClassList(currentClassName);
                        element.AddToClassList(className);
                        currentClassName = className;
                        element.SetUnityBackgroundImageTintColor(Color.white);
                    }).StartingIn((long)(durationInSeconds * 1000));
                }),
                Disposable.Create(() => fadeBack?.Pause()));
        }

        [MustUseReturnValue]
        public static IDisposable BindLeftClick(this VisualElement element, Action action) {
            return element.RegisterCallbackAsDisposable<ClickEvent>(evt => {
                // ClickEvent also reports other buttons, so only the left button runs action here;
                // BindRightClick below filters for the right button the same way.
                if (evt.button == (int)MouseButton.LeftMouse) {
                    action();
                }
            });
        }

        [MustUseReturnValue]
        public static IDisposable BindRightClick(this VisualElement element, Action action) {
            return element.RegisterCallbackAsDisposable<ClickEvent>(evt => {
                if (evt.button == (int)MouseButton.RightMouse) {
                    action();
                }
            });
        }

        [MustUseReturnValue]
        public static IDisposable BindMouseDown(this VisualElement element, Action action) {
            // Registered for the trickle-down phase, so it runs on the way down, before the
            // handlers of the child that was pressed.
            return element.RegisterCallbackAsDisposable<PointerDownEvent>(evt => {
                if (evt.button == (int)MouseButton.LeftMouse) {
                    action();
                }
            }, TrickleDown.TrickleDown);
        }

        [MustUseReturnValue]
        public static IDisposable BindHover(this VisualElement element, Action action) {
            return element.RegisterCallbackAsDisposable<MouseEnterEvent>(_ => action());
        }

        [MustUseReturnValue]
        public static IDisposable BindReturn(this TextField textField, Action action) {
            // Registered for the trickle-down phase, so the field sees Return before the event
            // reaches the text input inside it.
            return textField.RegisterCallbackAsDisposable<KeyDownEvent>(evt => {
                if (evt.keyCode == KeyCode.Return) {
                    action();
                }
            }, TrickleDown.TrickleDown);
        }

        [MustUseReturnValue]
        public static IDisposable BindFocusOut(this TextField textField, Action action) {
            return textField.RegisterCallbackAsDisposable<FocusOutEvent>(_ => action());
        }

        [MustUseReturnValue]
        public static IDisposable BindHorizontalScrolling(this Button button, ScrollView scrollView, float offset) {
            // Each click moves the scroll offset horizontally by offset pixels; a negative offset
            // scrolls left.
            return button.Bind(() => scrollView.scrollOffset += new Vector2(offset, 0f));
        }

        [MustUseReturnValue]
        public static IDisposable AlwaysScrollToBottom(this ScrollView scrollView) {
            // On each layout change of the content, the vertical offset becomes the content height
            // minus the viewport height, at least 0. For example, 800 and 300 give 500, while 200
            // and 300 give 0. The horizontal offset is kept.
            return scrollView.contentContainer
                .OnGeometryChangedAsObservable()
                .Subscribe(_ => scrollView.scrollOffset = new Vector2(
                    scrollView.scrollOffset.x,
                    Mathf.Max(0f, scrollView.contentContainer.layout.height - scrollView.layout.height)));
        }

        [MustUseReturnValue]
        public static IDisposable BindOnTransitionStart<T>(this T element, Action<T> action) where T : VisualElement {
            return element.RegisterCallbackAsDisposable<TransitionStartEvent>(evt => {
                // The callback also receives events whose target is a child, so only the element's
                // own transitions run action.
                if (evt.target == element) {
                    action(element);
                }
            });
        }

        [MustUseReturnValue]
        public static IDisposable BindOnTransitionEnd<T>(this T element, Action<T> action) where T : VisualElement {
            return element.OnTransitionEndAsObservable().Subscribe(_ => action(element));
        }

        [MustUseReturnValue]
        public static IDisposable DoOnNextFrame<T>(this T element, Action<T> action) where T : VisualElement {
            // Runs action once on the next frame; disposing before then cancels it.
            return Observable.NextFrame().Subscribe(_ => action(element));
        }

        [MustUseReturnValue]
        public static IDisposable BindOnNextFrame<T, TValue>(this T element, IObservable<TValue> value, Action<T, TValue> action) where T : VisualElement {
            // Each value is passed on one frame after it was sent; unlike the value bindings
            // above, this one does not go through SmartObserveOnMainThread.
            return value.DelayFrame(1).Subscribe(newValue => action(element, newValue));
        }

        [MustUseReturnValue]
        public static IDisposable AddTransitionCycle(this VisualElement element, string[] classNames) {
            // classNames needs at least one name, because the first is added at once. Each
            // transition end of the element moves on by one, e.g. with three names a, b and c the
            // class goes a, b, c, a.
            var index = 0;
            element.AddToClassList(classNames[index]);

            return element.OnTransitionEndAsObservable().Subscribe(_ => {
                element.RemoveFromClassList(classNames[index]);
                index = (index + 1) % classNames.Length;
                element.AddToClassList(classNames[index]);
            });
        }

        [MustUseReturnValue]
        public static IDisposable DisableRightClickForInputManager(this VisualElement element) {
            // GameInputManager.RightClickDisabled is true while the pointer is over the element.
            // It is a single static flag shared by every such binding, and disposal sets it back
            // to false.
            return new CompositeDisposable(
                element.OnMouseOverAsObservable().Subscribe(hovered => GameInputManager.RightClickDisabled = hovered),
                Disposable.Create(() => GameInputManager.RightClickDisabled = false));
        }

        public static IObservable<GeometryChangedEvent> OnGeometryChangedAsObservable(this VisualElement element) {
            return element.OnEventAsObservable<GeometryChangedEvent>();
        }

        public static IObservable<TransitionEndEvent> OnTransitionEndAsObservable(this VisualElement element) {
            // Drops transition ends whose target is a child, so only the element's own transitions
            // count.
            return element.OnEventAsObservable<TransitionEndEvent>().Where(evt => evt.target == element);
        }

        public static IObservable<bool> OnMouseOverAsObservable(this VisualElement element) {
            return element.OnEventAsObservable<MouseOverEvent>().Select(_ => true)
                .Merge(element.OnEventAsObservable<MouseOutEvent>().Select(_ => false));
        }

        public static IObservable<bool> OnFocusOverAsObservable(this TextField textField) {
            return textField.OnEventAsObservable<FocusInEvent>().Select(_ => true)
                .Merge(textField.OnEventAsObservable<FocusOutEvent>().Select(_ => false));
        }

        private static IObservable<TEvent> OnEventAsObservable<TEvent>(this VisualElement element)
                where TEvent : EventBase<TEvent>, new() {
            // Each subscriber registers its own callback, and the disposable from
            // RegisterCallbackAsDisposable becomes its subscription, so disposing the subscription
            // unregisters the callback.
            return Observable.Create<TEvent>(observer => element.RegisterCallbackAsDisposable<TEvent>(observer.OnNext));
        }

        private static IDisposable RegisterCallbackAsDisposable<TEvent>(this VisualElement element, EventCallback<TEvent> callback,
                TrickleDown trickleDown = TrickleDown.NoTrickleDown)
                where TEvent : EventBase<TEvent>, new() {
            element.RegisterCallback(callback, trickleDown);
            // The same trickleDown value is passed on unregistering, to match the phase the
            // callback was registered for.
            return Disposable.Create(() => element.UnregisterCallback(callback, trickleDown));
        }
    }
}
