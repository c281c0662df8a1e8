/*
 * Serializable save-game data kept as plain public fields, in lists and nested entry classes, so
 * each building, quadrant account, upgrade and the monument is stored as values rather than as
 * live objects. The field initializers are the values a fresh save starts with.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.GlobalFireControl;
using RALVALOR.Core.Models.GlobalShouldKillLocustHivesControl;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// The save game's part of the buildings, the resource accounts, the upgrades, the controls and the monument.
    /// </summary>
    [Serializable]
    public class BuildingsData
    {
        public List<BuildingEntry> buildings = new();
        public List<AccountEntry> accounts = new();
        public List<UpgradeEntry> upgrades = new();
        public NightHornStatus nightHorn = NightHornStatus.Off;
        public bool nightHornAutomation;
        /// <summary>
        /// Hours of the day; with the start at 20 and the end at 6, the default span crosses
        /// midnight.
        /// </summary>
        public int nightHornStartHour = 20;
        public int nightHornEndHour = 6;
        public GlobalFireControlStatus fireControl;
        public GlobalShouldKillLocustHivesControlStatus killLocustHivesControl = GlobalShouldKillLocustHivesControlStatus.Disable;
        public MonumentEntry monument = new();

        [Serializable]
        public class BuildingEntry
        {
            public BuildingType type;
            /// <summary>
            /// The building's centre position, stored as its two coordinates q and r.
            /// </summary>
            public int q;
            public int r;
            public QuadrantId quadrant;
            public bool active;
            public int fireRadius;
            public int stock;
        }

        [Serializable]
        public class AccountEntry
        {
            public QuadrantId quadrant;
            public Resources amounts = new();
        }

        [Serializable]
        public class UpgradeEntry
        {
            public BuildingUpgradeType type;
            public int timesUnlocked;
        }

        [Serializable]
        public class MonumentEntry
        {
            public bool created;
            public int q;
            public int r;
            public List<float> delivered = new();
            public bool altarBuilt;
            /// <summary>
            /// In a fresh entry both start at -1 rather than the default 0.
            /// </summary>
            public int activeDistrict = -1;
            public int victim = -1;
        }
    }
}
