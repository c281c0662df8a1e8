/*
 * Shared base for the credit text effects. It holds the unchanged text, its settings, and a
 * reactive string property that subscribers read through Value. It also supplies the tick counter
 * that drives every effect's Start.
 */
using System;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.Credits
{
    public abstract class StringEffectorBase : IStringEffector
    {
        protected readonly string UnchangedValue;
        protected readonly int Duration;
        protected readonly int ChangesPerSecond;
        
        /// <summary>
        /// Starts out holding the unchanged text, which a new subscriber receives first.
        /// </summary>
        protected readonly IReactiveProperty<string> Property = new StringReactiveProperty();
        
        protected StringEffectorBase(string unchangedValue, int duration, int changesPerSecond)
        {
            UnchangedValue = unchangedValue;
            Property.Value = unchangedValue;
            Duration = duration;
            ChangesPerSecond = changesPerSecond;
        }
        
        protected IObservable<int> GetIndexes()
        {
            // Captured once per GetIndexes call and set on the first update frame, so counting
            // starts at 0 from that frame.
            float? clickedTimeStamp = null;
            return Observable.EveryUpdate()
                .Select(time =>
                {
                    if (clickedTimeStamp == null)
                        clickedTimeStamp = Time.time;
                    // Emits the number of whole 1/ChangesPerSecond intervals elapsed: at 10
                    // changes per second, 0.25 s gives 2. DistinctUntilChanged drops repeats, but
                    // a slow frame can skip values, for example jumping from 2 to 4.
                    return (int)((Time.time - clickedTimeStamp.Value) / (1f / ChangesPerSecond));
                }).DistinctUntilChanged();
        }

        public abstract void Start();

        public IObservable<string> Value => Property;
    }
}
