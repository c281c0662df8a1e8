using System;
using RALVALOR.Core.Models.ResourceGathering;
using UniRx;

namespace RALVALOR.Core.Models.Agents.Equipment
{
    /// <summary>
    /// What an agent carries on the shoulder; the name of a value is its label in the agent's sprite library.
    /// </summary>
    public enum ShoulderEquipment
    {
        None
    }

    /// <summary>
    /// What an agent carries in front of the body; the name of a value is its label in the agent's sprite library.
    /// </summary>
    public enum FrontEquipment
    {
        None
    }

    /// <summary>
    /// What an agent carries, by the place the figure shows it at.
    /// </summary>
    public class AgentEquipment
    {
        private readonly ReactiveProperty<GatheringTool> _rightHand = new(GatheringTool.None);
        private readonly ReactiveProperty<ShoulderEquipment> _shoulder = new(ShoulderEquipment.None);
        private readonly ReactiveProperty<FrontEquipment> _front = new(FrontEquipment.None);

        public GatheringTool RightHand
        {
            get => _rightHand.Value;
            set => _rightHand.Value = value;
        }

        public ShoulderEquipment Shoulder
        {
            get => _shoulder.Value;
            set => _shoulder.Value = value;
        }

        public FrontEquipment Front
        {
            get => _front.Value;
            set => _front.Value = value;
        }

        /// <summary>
        /// The new equipment at each change.
        /// </summary>
        public IObservable<GatheringTool> OnRightHandEquipmentChangedAsObservable()
        {
            return _rightHand.Skip(1);
        }

        public IObservable<ShoulderEquipment> OnShoulderEquipmentChangedAsObservable()
        {
            return _shoulder.Skip(1);
        }

        public IObservable<FrontEquipment> OnFrontEquipmentChangedAsObservable()
        {
            return _front.Skip(1);
        }
    }
}
