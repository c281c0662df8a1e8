using UnityEngine;

namespace RALVALOR.Game.Entities.Fog
{
    /// <summary>
    /// Represents a abstract class for the fog views.
    /// </summary>
    public abstract class FogView : IFogView
    {
        protected GameObject Mesh { get; private set; }

        /// <summary>
        /// Mesh is assigned before OnCreation so subclasses can use it there. This must happen
        /// before OnEnter, OnExit or OnUpdate.
        /// </summary>
        public void Initialize(GameObject mesh)
        {
            Mesh = mesh;
            OnCreation();
        }

        public abstract void OnUpdate();
        public abstract void OnEnter();
        public abstract void OnExit();
        protected abstract void OnCreation();
    }
}
