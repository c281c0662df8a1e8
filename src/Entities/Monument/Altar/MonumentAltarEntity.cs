/*
 * Positions the altar and pit sprites at the altar's center and hole center, and shows them once
 * the altar is built, immediately if already built or later with a sound. It also listens for a
 * sacrifice starting and for builders registering with the relic district, and tells each matching
 * agent entity it has reached the monument bridge position. Every subscription is handled on the
 * main thread and ends with this component.
 */
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Monument.Altar;
using RALVALOR.Core.Models.Monument.Districts.BuilderRegistration;
using RALVALOR.Core.Models.Monument.Sacrificing;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Monument.Altar
{
    public class MonumentAltarEntity : MonoBehaviour
    {
        private IMonumentAltar Altar { get; set; }
        private IMonumentSacrifice Sacrifice { get; set; }

        [SerializeField]
        private GameObject altarSpriteHolder;

        [SerializeField]
        private GameObject pitSpriteHolder;

        [Inject]
        private AgentEntityFactory _agentEntityFactory;

        /// <summary>
        /// Set only by SetSpriteVisibility; once true, the TakeWhile on the built event completes,
        /// so the reveal and its sound happen at most once.
        /// </summary>
        private bool _spritesVisible;

        public void Initialize(IMonumentAltar altar, IMonumentSacrifice sacrifice,
            IDistrictAgentRegistration relicDistrictRegistration)
        {
            Altar = altar;
            Sacrifice = sacrifice;

            gameObject.ScaleSpritesAccordingToCameraAngle();
            altarSpriteHolder.transform.position = Altar.Center.ToVector3();
            pitSpriteHolder.transform.position = Altar.HoleCenter.ToVector3();

            if (Altar.IsBuilt)
            {
                SetSpriteVisibility(true);
            }
            else
            {
                SetSpriteVisibility(false);
                // For an unbuilt altar the sprites stay hidden until this event arrives.
                Altar.OnAltarBuiltAsObservable()
                    .SmartObserveOnMainThread()
                    .TakeWhile(_ => !_spritesVisible)
                    .Subscribe(_ =>
                    {
                        FabricEventManager.PostEvent(FabricEventName.OBJECTIVE_LIGHTAREAEVENT, EventAction.PlaySound,
                            gameObject);
                        SetSpriteVisibility(true);
                    })
                    .AddTo(this);
            }

            // AddTo ties each subscription's disposal to this component, so no callback touches a
            // destroyed object.
            Sacrifice.OnSacrificeStartedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ =>
                {
                    // The victim may have no spawned entity in the factory; the event is then
                    // ignored.
                    if (!_agentEntityFactory.ExistsAgentWithId(Sacrifice.Victim.Id))
                    {
                        return;
                    }

                    _agentEntityFactory.FindById(Sacrifice.Victim.Id).OnMovedToMonumentBridgePosition();
                })
                .AddTo(this);

            relicDistrictRegistration.OnBuilderRegisteredAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(builderId =>
                {
                    // Same guard as for the victim: a builder without an entity is ignored.
                    if (!_agentEntityFactory.ExistsAgentWithId(builderId))
                    {
                        return;
                    }

                    _agentEntityFactory.FindById(builderId).OnMovedToMonumentBridgePosition();
                })
                .AddTo(this);
        }

        /// <summary>
        /// Toggles both holders together and records the state that the built-event subscription
        /// checks.
        /// </summary>
        private void SetSpriteVisibility(bool visible)
        {
            altarSpriteHolder.SetActive(visible);
            pitSpriteHolder.SetActive(visible);
            _spritesVisible = visible;
        }
    }
}
