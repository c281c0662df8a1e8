using System;
using RALVALOR.Core.Models.Animals;
using UniRx;

namespace RALVALOR.Core.Models.Caravan
{
    /// <summary>
    /// The oxen that pull a caravan: they walk while it moves and stand while it waits.
    /// </summary>
    public class Ox
    {
        private readonly Subject<OxAnimation> _animation = new();

        public OxAnimation? CurrentAnimation { get; private set; }

        public void Animate(OxAnimation animation)
        {
            CurrentAnimation = animation;
            _animation.OnNext(animation);
        }

        public IObservable<OxAnimation> OnAnimationAsObservable()
        {
            return _animation;
        }
    }
}
