/*
 * Holds the on/off status of the night horn, flips it on each Toggle and publishes the new status
 * together with the mode that caused it. Saving stores the status. Loading toggles once, silently,
 * when the saved status differs from the current one, so listeners hear about the restored state.
 */
using System;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Persistence;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.NightHorn
{
    public class NightHornService : INightHornService, IPersistentService
    {
        private readonly Subject<Tuple<NightHornStatus, NightHornMode>> _statusChanged = new();

        /// <summary>
        /// Starts off, so loading a save whose status is On triggers one toggle.
        /// </summary>
        public NightHornStatus Status { get; private set; } = NightHornStatus.Off;

        public KeyCode Hotkey => KeyCode.N;

        public PerkType PerkType => PerkType.NightHorn;

        public void Toggle(NightHornMode mode)
        {
            // Each call flips the status; a call made twice returns the horn to where it was.
            Status = Status == NightHornStatus.On ? NightHornStatus.Off : NightHornStatus.On;
            _statusChanged.OnNext(Tuple.Create(Status, mode));
        }

        public IObservable<Tuple<NightHornStatus, NightHornMode>> OnNightHornStatusChangedAsObservable()
        {
            return _statusChanged;
        }

        public void WriteTo(GameData gameData)
        {
            gameData.buildings.nightHorn = Status;
        }

        public void ReadFrom(GameData gameData)
        {
            if (gameData.buildings.nightHorn != Status)
            {
                Toggle(NightHornMode.Trigger);
            }
        }
    }
}
