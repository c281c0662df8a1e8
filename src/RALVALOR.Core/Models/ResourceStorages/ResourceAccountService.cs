/*
 * Holds one resource store per quadrant value, made when the service is built, and serves them by
 * quadrant. At each end of day it rolls every store's daily production over. It writes the stores'
 * positive amounts to the save data and sets them back from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;

namespace RALVALOR.Core.Models.ResourceStorages
{
    public class ResourceAccountService : IResourceAccountService, ITimeDependent, IPersistentService
    {
        /// <summary>
        /// Distinct keeps ToDictionary from throwing if two names of QuadrantId share a value.
        /// </summary>
        private readonly Dictionary<QuadrantId, ResourceStorage> _accounts = Enum.GetValues(typeof(QuadrantId))
            .Cast<QuadrantId>()
            .Distinct()
            .ToDictionary(quadrantId => quadrantId, _ => new ResourceStorage());

        public IResourceStorage Center => GetAccount(QuadrantId.Center);

        public IResourceStorage GetAccount(QuadrantId quadrantId)
        {
            return _accounts[quadrantId];
        }

        /// <summary>
        /// At the end of a day, what each account got that day becomes its last day's production.
        /// </summary>
        public void DoTick(Tick tick)
        {
            if (!tick.IsEndOfDay)
            {
                return;
            }

            foreach (ResourceStorage account in _accounts.Values)
            {
                account.EndDay();
            }
        }

        public void WriteTo(GameData gameData)
        {
            gameData.buildings.accounts = _accounts
                .Select(account => new BuildingsData.AccountEntry { quadrant = account.Key, amounts = account.Value.ToResources() })
                .ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            foreach (BuildingsData.AccountEntry entry in gameData.buildings.accounts)
            {
                // Only types listed in the entry are set; a type missing from it keeps its current
                // amount.
                _accounts[entry.quadrant].Restore(entry.amounts);
            }
        }
    }
}
