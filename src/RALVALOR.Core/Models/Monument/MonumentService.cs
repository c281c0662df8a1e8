using System;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Monument
{
    public class MonumentService : IMonumentService
    {
        private readonly MonumentDefinition _definition;
        private readonly Subject<IMonument> _created = new();
        private Monument _monument;

        public MonumentService(MonumentDefinition definition)
        {
            _definition = definition;
        }

        public Optional<IMonument> Monument => _monument == null ? Optional.Empty<IMonument>() : Optional.Of<IMonument>(_monument);

        public void CreateMonument(Position center)
        {
            _monument = new Monument(_definition, center);
            _created.OnNext(_monument);
        }

        public void Tick()
        {
            _monument?.Tick();
        }

        public IObservable<IMonument> OnMonumentCreatedAsObservable()
        {
            return _created;
        }
    }
}
