using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.ResourceStorages
{
    public class ResourceAccountService : IResourceAccountService
    {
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
        /// A day is over for every account.
        /// </summary>
        public void EndDay()
        {
            foreach (ResourceStorage account in _accounts.Values)
            {
                account.EndDay();
            }
        }
    }
}
