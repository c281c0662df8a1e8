/*
 * Holds a flat hex highlight mesh for a quadrant that is turned on and off instantly, without any
 * fade. CreateMesh must run before Show or Hide.
 */
using System;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UnityEngine;

namespace RALVALOR.Game.Entities.Quadrant
{
    [Serializable]
    public class QuadrantHighlightEntity
    {
        [SerializeField] private Color meshColor;
        [SerializeField] private MaterialId material;
        [SerializeField] private SortingLayerId sortingLayer = SortingLayerId.Air;
        
        private GameObject _mesh;
        
        /// <summary>
        /// Draws a hex polygon, then scales it by quadrantLength on X and Z so its size follows the
        /// quadrant, and turns it 30 degrees about Y like the border.
        /// </summary>
        public void CreateMesh(GameObject parent, string name, float quadrantLength)
        {
            var gameObject = new GameObject(name);
            gameObject.DrawHexPolygon(meshColor, sortingLayer, material, 0);
            gameObject.SetParent(parent);
            gameObject.transform.localScale = new Vector3(quadrantLength, 1, quadrantLength);
            // World rotation is set after parenting, so the highlight keeps this angle whatever
            // the parent's rotation.
            gameObject.transform.rotation = Quaternion.Euler(0, 30, 0);
                
            _mesh = gameObject;
            // Starts hidden until the owning quadrant is hovered in strategy view.
            _mesh.SetActive(false);
        }
        
        public void Show()
        {
            _mesh.SetActive(true);
        }

        public void Hide()
        {
            _mesh.SetActive(false);
        }
    }
}
