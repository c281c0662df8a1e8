/*
 * Icon for a locust hive. It is shown when any of the hive's tiles is explored and the base
 * class's strategy-view condition holds. It sits at the center of the hive's positions, uses one
 * fixed sprite and is named by hive id.
 */
using System.Linq;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.WorldIcons.Implementations
{
    public partial class LocustHiveWorldIcon : WorldIconEntity<ILocustHive>
    {
        [SerializeField]
        private Sprite locustHiveSprite;

        [Inject]
        private ITileService _tileService;

        protected override bool MeetsVisibilityRequirements =>
            GetHiveTiles().Any(tile => tile.IsExplored);

        protected override Vector3 GetIconPosition()
        {
            return Entity.Positions.Select(position => position.ToVector3()).Center();
        }

        protected override Sprite GetSprite()
        {
            return locustHiveSprite;
        }

        protected override string GetGameObjectName()
        {
            return $"Locust Hive Icon ({Entity.Id})";
        }
    }
}
