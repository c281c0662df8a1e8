/*
 * Fog view hooks for entering, each update, and exiting.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RALVALOR.Game.Entities.Fog {
    public interface IFogView {
        void OnUpdate();
        void OnEnter();
        void OnExit();
    }
}
