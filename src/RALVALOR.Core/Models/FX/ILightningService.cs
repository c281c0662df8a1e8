using System;

namespace RALVALOR.Core.Models.FX
{
    public interface ILightningService
    {
        /// <summary>
        /// The position of each stroke of lightning.
        /// </summary>
        IObservable<Position> OnLightningChangedAsObservable();

        void Strike(Position position);
    }
}
