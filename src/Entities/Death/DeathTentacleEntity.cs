/*
 * Shows a tentacle that reaches from a spawn point to an agent, then drags the agent back while it
 * retracts, and destroys itself when done. Initialize must run before Unity calls Start, because
 * Start reads the agent and spawn point to place the object, set the agent's destruction timing
 * and build one DOTween sequence. Subclasses add steps to that sequence through
 * ModifyAnimationSequence and provide the Fabric switch value used for the spawn sound.
 */
namespace RALVALOR.Game.Entities.Death {
    using Core.Audio.Fabric;
    using DG.Tweening;
    using Fabric;
    using UnityEngine;
    using Util;

    public abstract class DeathTentacleEntity : MonoBehaviour {
        [SerializeField] private LineRenderer tentacleLineRenderer;
        
        [Header("Agent destruction")]
        [SerializeField] private float agentDestructionDelay;
        [SerializeField] private float agentDestructionTime;

        [Header("Base tentacle animation")]
        [SerializeField] protected float tentacleExtendSpeed;
        [SerializeField] protected float tentacleRetractSpeed;

        private AgentEntity _agentEntity;

        private Transform Target => _agentEntity.transform;
        /// <summary>
        /// Set once by Initialize and read in Start; it is both the tentacle's local position and
        /// the point the agent is dragged to.
        /// </summary>
        private Vector3 SpawnPosition { get; set; }
        private Vector3 Direction => (Target.position - SpawnPosition).normalized;
        private float Distance => Vector3.Distance(SpawnPosition, Target.position);

        private LineRenderer LineRenderer => tentacleLineRenderer;
        protected AgentEntity AgentEntity => _agentEntity;

        public void Initialize(AgentEntity agentEntity, Vector3 spawnPosition) {
            _agentEntity = agentEntity;
            SpawnPosition = spawnPosition;
        }

        private void Start() {
            InitializeTransform();
            SetAgentDestructionParameters();
            CreateAndPlayAnimationSequence();
            // The switch is set before the event is posted, so the spawn sound is played with this
            // subclass's death type value.
            FabricEventManager.SetSwitch(FabricSwitchName.DeathType, FabricSwitchValue, gameObject);
            FabricEventManager.PostEvent(FabricEventName.TentacleSpawn, EventAction.PlaySound, gameObject);
        }

        private void InitializeTransform() {
            transform.localPosition = SpawnPosition;
            // Aims forward at the agent, so the line's end point animated along Vector3.forward
            // reaches toward it.
            transform.rotation = Quaternion.LookRotation(Direction);
        }

        private void SetAgentDestructionParameters() {
            _agentEntity.SetDestructionValues(agentDestructionDelay, agentDestructionTime);
        }

        private void CreateAndPlayAnimationSequence() {
            Sequence sequence = DOTween.Sequence();
            SetBaseTentacleAnimations(sequence);
            // The base tweens are appended first, so subclasses can insert callbacks at times
            // measured against them.
            ModifyAnimationSequence(sequence);
            sequence.Play();
        }

        private void SetBaseTentacleAnimations(Sequence sequence) {
            // Distance is read once here, so the tentacle's length does not follow an agent that
            // moves after Start.
            Vector3 lastPoint = Vector3.forward * Distance;
            sequence
                .Append(DOVirtual
                    .Vector3(Vector3.zero, lastPoint, tentacleExtendSpeed, 
                        v => LineRenderer.SetLastPointPosition(v)))
                .Append(DOVirtual
                    .Vector3(lastPoint, Vector3.zero, tentacleRetractSpeed,
                        v => LineRenderer.SetLastPointPosition(v))
                );
            // The agent starts moving when extension ends and moves for the retraction duration,
            // alongside the retracting line. With extend 0.5 and retract 1, the tentacle reaches
            // at 0.5, the agent is pulled over 0.5 to 1.5, and the sequence ends at 1.5.
            sequence.Insert(tentacleExtendSpeed, Target.transform.DOMove(SpawnPosition, tentacleRetractSpeed));
            // The tentacle's GameObject is removed only after every tween in the sequence,
            // including subclass insertions, has finished.
            sequence.OnComplete(() => { Destroy(gameObject); });
        }

        protected abstract void ModifyAnimationSequence(Sequence sequence);
        protected abstract string FabricSwitchValue { get; }
    }   
}
