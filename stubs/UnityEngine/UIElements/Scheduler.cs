// Stand-in for Unity (UnityEngine.UIElements.IVisualElementScheduler): timed actions run from the panel update on unscaled game time, see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public interface IVisualElementScheduler
    {
        IVisualElementScheduledItem Execute(Action updateEvent);
    }

    public interface IVisualElementScheduledItem
    {
        VisualElement element { get; }
        bool isActive { get; }
        void Resume();
        void Pause();
        void ExecuteLater(long delayMs);
        IVisualElementScheduledItem StartingIn(long delayMs);
        IVisualElementScheduledItem Every(long intervalMs);
        IVisualElementScheduledItem Until(Func<bool> stopCondition);
    }

    internal sealed class Scheduler : IVisualElementScheduler
    {
        // Every active item of every element; run by UIElementsUpdater while its element is in a panel.
        internal static readonly List<ScheduledItem> Active = new List<ScheduledItem>();

        private readonly VisualElement _element;

        public Scheduler(VisualElement element)
        {
            _element = element;
        }

        internal static long NowMs => (long)Math.Round(Time.unscaledTime * 1000.0);

        public IVisualElementScheduledItem Execute(Action updateEvent)
        {
            if (updateEvent == null)
            {
                throw new ArgumentNullException(nameof(updateEvent));
            }

            var item = new ScheduledItem(_element, updateEvent);
            item.Resume();
            return item;
        }

        // Runs the items that are due: called once per frame from PlayerLoop.Update.
        internal static void Update()
        {
            if (Active.Count == 0)
            {
                return;
            }

            var now = NowMs;
            foreach (var item in Active.ToArray())
            {
                if (item.isActive && item.element.panel != null)
                {
                    item.RunIfDue(now);
                }
            }
        }
    }

    internal sealed class ScheduledItem : IVisualElementScheduledItem
    {
        private readonly Action _action;
        private long _startMs;
        private long _delayMs;
        private long _intervalMs;
        private long _lastRunMs;
        private bool _ranOnce;
        private Func<bool> _until;

        public ScheduledItem(VisualElement element, Action action)
        {
            this.element = element;
            _action = action;
        }

        public VisualElement element { get; }
        public bool isActive { get; private set; }

        public void Resume()
        {
            _startMs = Scheduler.NowMs;
            _ranOnce = false;
            if (!isActive)
            {
                isActive = true;
                Scheduler.Active.Add(this);
            }
        }

        public void Pause()
        {
            if (isActive)
            {
                isActive = false;
                Scheduler.Active.Remove(this);
            }
        }

        public void ExecuteLater(long delayMs)
        {
            _delayMs = delayMs;
            Resume();
        }

        public IVisualElementScheduledItem StartingIn(long delayMs)
        {
            _delayMs = delayMs;
            return this;
        }

        public IVisualElementScheduledItem Every(long intervalMs)
        {
            _intervalMs = intervalMs;
            return this;
        }

        public IVisualElementScheduledItem Until(Func<bool> stopCondition)
        {
            _until = stopCondition;
            return this;
        }

        internal void RunIfDue(long now)
        {
            var due = _ranOnce ? _lastRunMs + _intervalMs : _startMs + _delayMs;
            if (now < due)
            {
                return;
            }

            if (_until != null && _until())
            {
                Pause();
                return;
            }

            _ranOnce = true;
            _lastRunMs = now;
            _action();
            if (_intervalMs <= 0 && _until == null)
            {
                Pause();
            }
        }
    }
}
