/*
 * Drives a single shadow fog entity from the shadow fog service. The entity exists while the
 * reported position collection is non-empty and fades out once the collection becomes empty.
 */
using RALVALOR.Core.Models.FX;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Initializers
{
    public class ShadowFogEntityInitializer : IInitializable
    {
        private readonly IShadowFogService _shadowFogService;
        private readonly ShadowFogEntityFactory _shadowFogEntityFactory;

        [Inject]
        public ShadowFogEntityInitializer(IShadowFogService shadowFogService, ShadowFogEntityFactory shadowFogEntityFactory)
        {
            _shadowFogService = shadowFogService;
            _shadowFogEntityFactory = shadowFogEntityFactory;
        }

        public void Initialize()
        {
            ShadowFogEntity entity = null;

            _shadowFogService.OnShadowFogChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(positions =>
                {
                    if (positions.Count > 0)
                    {
                        if (entity == null)
                        {
                            // Created lazily on the first non-empty update; later non-empty
                            // updates only replace its positions.
                            entity = _shadowFogEntityFactory.Create();
                        }

                        entity.Positions = positions;
                    }
                    else
                    {
                        if (entity != null)
                        {
                            entity.FadeOutAndDestroy();
                            // Cleared right after the fade starts, so the next non-empty update
                            // builds a new entity instead of reusing the one being destroyed. An
                            // empty update with no entity does nothing.
                            entity = null;
                        }
                    }
                })
                .AddToScene();
        }
    }
}
