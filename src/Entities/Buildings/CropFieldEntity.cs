/*
 * Shows the ripe sprite on a crop field while it holds at least one crop, and the unripe sprite
 * when it holds none.
 */
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.Entities.Buildings
{
    public class CropFieldEntity : BuildingEntity
    {
        [Header("Crop field")]
        [SerializeField] private SpriteRenderer spriteUnripe;
        [SerializeField] private SpriteRenderer spriteRipe;

        [ManualInjectIntoPrefab] public CropField CropField { protected get; set; }

        public override void Start()
        {
            base.Start();

            // StartWith seeds the current count, so the sprites are correct before the first real
            // change. With a count of 3 only the ripe sprite is shown; with 0 only the unripe one
            // is.
            CropField.Crops.OnCountChangedAsObservable()
                .StartWith(new GrowingResourceCountChangedResult(CropField.Crops.Count, CropField.Crops.Count))
                .SmartObserveOnMainThread()
                .Subscribe(value =>
                {
                    spriteRipe.gameObject.SetActive(value.NewCount >= 1);
                    spriteUnripe.gameObject.SetActive(value.NewCount == 0);
                })
                .AddTo(this);
        }
    }
}
