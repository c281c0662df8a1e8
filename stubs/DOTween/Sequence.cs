// Stand-in for DOTween (DG.Tweening.Sequence): see README.md.
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    // A timeline of nested tweens and callbacks; the sequence's position (eased by its own ease, Linear
    // by default) decides where every nested tween is and which callbacks have been passed.
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            internal float start;
            internal Tween tween;
            internal TweenCallback callback;
        }

        private readonly List<Item> _items = new List<Item>();
        private List<Item> _ordered;
        private float _previousPosition = -1f;
        private int _renderedLoop = -1;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal void AddTween(float start, Tween tween)
        {
            if (tween.loops < 0)
            {
                tween.loops = 1;
            }

            tween.sequenceParent = this;
            start += tween.delay;
            tween.delay = 0f;
            tween.elapsedDelay = 0f;
            _items.Add(new Item { start = start, tween = tween });
            _ordered = null;
            if (start + tween.FullDuration > duration)
            {
                duration = start + tween.FullDuration;
            }
        }

        internal void AddCallback(float start, TweenCallback callback)
        {
            _items.Add(new Item { start = start, callback = callback });
            _ordered = null;
            if (start > duration)
            {
                duration = start;
            }
        }

        internal void Shift(float interval)
        {
            foreach (Item item in _items)
            {
                item.start += interval;
            }

            duration += interval;
        }

        internal void KillNested()
        {
            foreach (Item item in _items)
            {
                item.tween?.Kill();
            }
        }

        internal override void Startup()
        {
        }

        internal override void Render(float time, int loopIndex)
        {
            float position = Easing.Evaluate(easeType, time, duration) * duration;
            if (loopIndex != _renderedLoop)
            {
                _renderedLoop = loopIndex;
                _previousPosition = -1f;
            }

            _ordered ??= _items.OrderBy(item => item.start).ToList();
            foreach (Item item in _ordered)
            {
                if (!active)
                {
                    return;
                }

                if (item.callback != null)
                {
                    if (_previousPosition < item.start && item.start <= position)
                    {
                        Fire(item.callback);
                    }

                    continue;
                }

                Tween tween = item.tween;
                if (position >= item.start || tween.started)
                {
                    float local = position - item.start;
                    if (local < 0f) local = 0f;
                    if (local > tween.FullDuration) local = tween.FullDuration;
                    if (tween.isComplete && local >= tween.FullDuration)
                    {
                        continue;
                    }

                    tween.Goto(local);
                }
            }

            _previousPosition = position;
        }
    }
}
