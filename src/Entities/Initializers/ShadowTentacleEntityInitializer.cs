/*
 * Keeps at most one shadow tentacle entity in step with the tentacle positions the service
 * reports. The entity is created when positions first appear and faded out when the positions
 * become empty. Its reference lives in a local variable captured by the subscription.
 */
using RALVALOR.Core.Models.FX;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Initializers
{
    public class ShadowTentacleEntityInitializer : IInitializable
    {
        private readonly IShadowTentacleService _shadowTentacleService;
        private readonly ShadowTentacleEntityFactory _shadowTentacleEntityFactory;

        [Inject]
        public ShadowTentacleEntityInitializer(IShadowTentacleService shadowTentacleService, ShadowTentacleEntityFactory shadowTentacleEntityFactory)
        {
            _shadowTentacleService = shadowTentacleService;
            _shadowTentacleEntityFactory = shadowTentacleEntityFactory;
        }

        public void Initialize()
        {
            ShadowTentacleEntity entity = null;

            _shadowTentacleService.OnShadowTentacleChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(positions =>
                {
                    if (positions.Count > 0)
                    {
                        if (entity == null)
                        {
                            entity = _shadowTentacleEntityFactory.Create();
                        }

                        // Every non-empty update overwrites the whole position set of the existing
                        // entity rather than adding to it.
                        entity.Positions = positions;
                    }
                    else
                    {
                        if (entity != null)
                        {
                            entity.FadeOutAndDestroy();
                            // Dropping the reference hands off the fading entity, so a later
                            // non-empty update starts a fresh one.
                            entity = null;
                        }
                    }
                })
                .AddToScene();
        }
    }
}
