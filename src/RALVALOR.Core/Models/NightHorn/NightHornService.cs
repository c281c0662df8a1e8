using System;
using RALVALOR.Core.Models.Perks.Definitions;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.NightHorn
{
    public class NightHornService : INightHornService
    {
        private readonly Subject<Tuple<NightHornStatus, NightHornMode>> _statusChanged = new();

        public NightHornStatus Status { get; private set; } = NightHornStatus.Off;

        public KeyCode Hotkey => KeyCode.N;

        public PerkType PerkType => throw new NotImplementedException("waits for: the night horn's PerkType value (d13)");

        public void Toggle(NightHornMode mode)
        {
            Status = Status == NightHornStatus.On ? NightHornStatus.Off : NightHornStatus.On;
            _statusChanged.OnNext(Tuple.Create(Status, mode));
        }

        public IObservable<Tuple<NightHornStatus, NightHornMode>> OnNightHornStatusChangedAsObservable()
        {
            return _statusChanged;
        }
    }
}
