/*
 * Zenject lifecycle object that publishes the injected Materials asset through a static field on
 * Initialize and sets it back to null on Dispose.
 */
using System.Collections.Generic;
using RALVALOR.Game.Unity;
using Zenject;

namespace RALVALOR.Game.Entities
{
    public class MaterialsInstanceHolder : IInitializable, System.IDisposable
    {
        public static Materials? Materials;

        [Inject] private Materials _materials = null!;
        
        /// <summary>
        /// Shared static cache keyed by MaterialId; it is emptied on both Initialize and Dispose,
        /// so no entries survive from one container lifetime to the next.
        /// </summary>
        public static readonly IDictionary<MaterialId, UnityEngine.Material> MaterialCopies = new Dictionary<MaterialId, UnityEngine.Material>();
        
        public void Initialize()
        {
            Materials = _materials;
            MaterialCopies.Clear();
        }

        public void Dispose()
        {
            Materials = null;
            MaterialCopies.Clear();
        }
    }
}
