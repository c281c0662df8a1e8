/*
 * Shows a lineup of agents on a stage prefab. Initialize turns each placeholder child of
 * agentsParent into a slot, recording its local position and scale, and then removes the
 * placeholders. Bind swaps in the stage's ambient light and reacts to the view model's agent list.
 * Each list update fades out agents no longer present and spawns stage copies of new ones into
 * free slots, tracked by slot index in two dictionaries. Initialize must run before Bind, because
 * slots come only from it. Rebind drops the old subscription and restores the ambient light before
 * binding again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Game.Entities;
using RALVALOR.Game.Entities.Factories;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.UI.AgentsStage
{
    public class AgentsStageView : MonoBehaviour, IRebindable<AgentsStageViewModel>, IInitializable, IDisposable
    {
        [SerializeField] private GameObject agentsParent;
        [SerializeField] private AgentAnimation agentAnimation;
        [SerializeField] private float fadeDuration;
        [ColorUsage(false, true)]
        [SerializeField] private Color environmentLightingAmbientColor;
        [Inject] private AgentEntityFactory _agentEntityFactory;

        /// <summary>
        /// One entry per placeholder in child order; the index into this list is the slot number
        /// used as the key in both dictionaries below.
        /// </summary>
        private readonly List<AgentsStageAgentConfiguration> _agentsConfiguration = new();
        private readonly CompositeDisposable _bindingDisposables = new();
        /// <summary>
        /// Slot index to agent id, and slot index to spawned transform; SetPosition and
        /// ClearPosition always change both together.
        /// </summary>
        private readonly IDictionary<int, int> _positionAgentIds = new Dictionary<int, int>();
        private readonly IDictionary<int, Transform> _positionTransforms = new Dictionary<int, Transform>();
        
        private static readonly Logger _logger = LoggerFactory.GetLogger(typeof(AgentsStageView));

        public AgentAnimation AgentAnimation => agentAnimation;
        public Color EnvironmentLightingAmbientColor => environmentLightingAmbientColor;
        
        public void Initialize()
        {
            foreach (Transform agent in agentsParent.transform)
            {
                _agentsConfiguration.Add(new AgentsStageAgentConfiguration(agent.localPosition, agent.localScale));
            }
            ClearAgentsParent();
        }

        public IDisposable Bind(AgentsStageViewModel viewModel)
        {
            // The ambient light in effect before binding is captured here and restored when the
            // binding disposables are cleared or disposed.
            var originalAmbientColor = RenderSettings.ambientLight;
            RenderSettings.ambientLight = environmentLightingAmbientColor;
            _bindingDisposables.Add(new ActionDisposable(() => RenderSettings.ambientLight = originalAmbientColor));
            viewModel.Agents
                .Subscribe(BindAgents)
                .AddTo(_bindingDisposables);
            // The view itself is returned, so disposing the result also destroys this GameObject.
            return this;
        }

        public void Rebind(AgentsStageViewModel viewModel)
        {
            // Clear disposes the old subscription and the ambient-light restorer but leaves the
            // composite usable for the next Bind; Dispose would make later additions be disposed
            // at once.
            _bindingDisposables.Clear();
            Bind(viewModel);
        }

        public void Dispose()
        {
            _bindingDisposables.Dispose();
            if (!this.IsDestroyed())
            {
                Destroy(gameObject);
            }
        }

        private void BindAgents(IList<Core.Models.Agents.Agent> agents)
        {
            // Agents beyond the slot count are dropped after this warning; with 7 agents and 5
            // slots, only the first 5 are shown.
            if (agents.Count > _agentsConfiguration.Count)
            {
                _logger.LogWarning($"{agents.Count} agents should be shown, but only {_agentsConfiguration.Count} agents are in the prefab!");
            }
            var agentsToShow = agents.Take(_agentsConfiguration.Count).ToList();
            // Slots whose agent is no longer among those to show are freed first, so the loop
            // below can reuse them.
            var positionsToRemove = GetPositionsToRemove(agentsToShow.Select(agent => agent.Id).ToArray());
            foreach (var position in positionsToRemove)
            {
                var agentTransform = GetAgentTransform(position);
                agentTransform.gameObject.FadeOutSpriteAndDestroy(fadeDuration, update: true);
                ClearPosition(position);
            }
            foreach (var agent in agentsToShow)
            {
                // An agent already on stage keeps its slot and object; only ids without a slot are
                // spawned.
                if (!HasPosition(agent.Id))
                {
                    // Returns the lowest unused slot; because agentsToShow is capped at the slot
                    // count and stale slots were freed above, it is always below
                    // _agentsConfiguration.Count.
                    var position = GetNextFreePosition();
                    // The factory receives the result of CopyForAgentStage, not the live agent.
                    var agentEntity = _agentEntityFactory.Create(agent.CopyForAgentStage(), AgentEntityMode.AgentsStage);
                    var configuration = _agentsConfiguration[position];
                    var agentTransform = agentEntity.transform;
                    agentTransform.parent = agentsParent.transform;
                    agentTransform.localPosition = configuration.Position;
                    agentTransform.localScale = configuration.Scale;
                    // Unscaled time keeps the stage animating even when Time.timeScale is zero.
                    agentEntity.Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
                    agentEntity.Animate(agentAnimation);
                    agentEntity.transform.SetLayerOfAllChildren("AgentsStage");
                    agentTransform.gameObject.SetAlphaZeroAndFadeIn(fadeDuration, update: true);
                    SetPosition(position, agent.Id, agentTransform);
                }
            }
        }

        private void SaveRenderTextureToPNG()
        {
            var seq = DOTween.Sequence();
            seq.SetUpdate(true);
            seq.AppendInterval(1f);
            seq.OnComplete(() =>
            {
                // Capture RenderTexture and save into Texture2D
                RenderTexture renderTexture = agentsParent.GetComponentInChildren<UnityEngine.Camera>().activeTexture;
                var texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGBA32, false);
                RenderTexture.active = renderTexture;
                texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
                texture.Apply();
                
                // Convert to PNG and save to disk
                File.WriteAllBytes("/Users/devuser/Coding/Studio/thetribemustsurvive/client/Assets/Sprites/StagedAgents.png", texture.EncodeToPNG());
            });
            seq.Play();
        }

        private void ClearAgentsParent()
        {
            foreach (Transform agent in agentsParent.transform)
            {
                var agentGameObject = agent.gameObject;
                // Destroy takes effect only at the end of the frame, so deactivating hides the
                // placeholder at once, and DetachChildren empties agentsParent immediately.
                agentGameObject.SetActive(false);
                Destroy(agentGameObject);
            }
            agentsParent.transform.DetachChildren();
        }

        #region Position Tracking
        private bool HasPosition(int agentId)
        {
            // A linear scan over the values, because the dictionary is keyed by slot rather than
            // by agent id.
            return _positionAgentIds.Any(pair => pair.Value == agentId);
        }

        private int GetNextFreePosition()
        {
            var index = 0;
            // Counts up from 0 to the first unused key; with slots 0, 1 and 3 taken it returns 2.
            while (_positionAgentIds.ContainsKey(index))
            {
                index++;
            }
            return index;
        }

        private Transform GetAgentTransform(int position)
        {
            return _positionTransforms[position];
        }
        
        private IEnumerable<int> GetPositionsToRemove(int[] agentIdsToExclude)
        {
            // ToArray materialises the result, so the caller can run ClearPosition while looping;
            // a lazy query would still be enumerating the dictionary it modifies and would throw.
            return _positionAgentIds
                .Where(keyValuePair => !agentIdsToExclude.Contains(keyValuePair.Value))
                .Select(pair => pair.Key)
                .ToArray();
        }

        private void SetPosition(int position, int agentId, Transform agentTransform)
        {
            _positionAgentIds[position] = agentId;
            _positionTransforms[position] = agentTransform;
        }

        private void ClearPosition(int position)
        {
            _positionAgentIds.Remove(position);
            _positionTransforms.Remove(position);
        }
        #endregion
    }
}
