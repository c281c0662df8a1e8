namespace RALVALOR.Core.Models.ChangingValue
{
    /// <summary>
    /// A value between a minimum and a maximum that changes by <see cref="Change"/> every
    /// <see cref="ChangeEveryNthRound"/> ticks.
    /// </summary>
    public interface IChargingValue
    {
        float Value { get; }

        float MinValue { get; }

        float MaxValue { get; }

        float Change { get; }

        int ChangeEveryNthRound { get; }

        /// <summary>
        /// Fills the value; with informModifiers, whoever waits for it to fill learns of it as if it had charged up.
        /// </summary>
        void SetValueToMax(bool informModifiers);
    }
}
