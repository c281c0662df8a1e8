/*
 * Draws one quadrant's hexagonal border ring and fades it in or out. CreateMesh must run first: it
 * builds the ring under the given parent, places it with a fixed per-quadrant offset, and captures
 * the material and its starting alpha that every later Show or Hide fades between. Show and Hide
 * both go through SetVisibility, which wraps a DOTween alpha fade in a sequence that activates the
 * object before the fade and sets its final active state when the fade ends.
 */
using System;
using System.Linq;
using DG.Tweening;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UnityEngine;

namespace RALVALOR.Game.Entities.Quadrant
{
    [Serializable]
    public class QuadrantBorderEntity
    {
        [Header("Properties")]
        [SerializeField] private float thickness;
        [SerializeField] private MaterialId material;
        [SerializeField] private SortingLayerId sortingLayer;
        [SerializeField] private int sortingOrder;
        [SerializeField] private Color color;

        [Header("Fading")]
        [SerializeField] private float fadeDuration;
        
        private GameObject _mesh;
        private Material _material;

        private float _originalAlpha;

        /// <summary>
        /// Centers the ring on quadrantLength: with quadrantLength 10 and thickness 1 the ring
        /// spans radius 9.5 to 10.5.
        /// </summary>
        public void CreateMesh(GameObject parent, QuadrantId quadrantId, float quadrantLength)
        {
            var innerRadius = quadrantLength - thickness / 2;
            var outerRadius = innerRadius + thickness;
            _mesh = parent.DrawHexBorderPolygon(color, sortingLayer, material, innerRadius, outerRadius,
                sortingOrder);
            _mesh.transform.localPosition = GetOffset(quadrantId);
            _mesh.transform.localRotation = Quaternion.Euler(0f, 30f, 0f);
        
            // The material is read from the renderer, so fades change only this border's material
            // instance.
            var meshRenderer = _mesh.GetComponent<MeshRenderer>();
        
            _material = meshRenderer.material;
            // The alpha is stored before the first hide below, which fades it to zero; reading it
            // later would lose the configured value.
            _originalAlpha = _material.color.a;
        
            SetVisibility(false);
        }

        /// <summary>
        /// Returns a fixed local offset per quadrant; any id not listed, like Center, yields no
        /// offset.
        /// </summary>
        private Vector3 GetOffset(QuadrantId quadrantId)
        {
            return quadrantId switch
            {
                QuadrantId.Center => Vector3.zero,
                QuadrantId.West => new Vector3(-0.467f, 0f, 0f),
                QuadrantId.NorthWest => new Vector3(-0.4f, 0f, 0.37f),
                QuadrantId.North => new Vector3(0.08f, 0f, 0.4f),
                QuadrantId.NorthEast => new Vector3(0.467f, 0f, 0f),
                QuadrantId.SouthEast => new Vector3(0.27f, 0f, -0.24f),
                QuadrantId.South => new Vector3(-0.132f, 0f, -0.51f),
                _ => Vector3.zero
            };
        }

        public void Show()
        {
            SetVisibility(true);
        }

        public void Hide()
        {
            SetVisibility(false);
        }

        private void SetVisibility(bool visible)
        {
            // SetUpdate(true) makes the fade run whatever the game's time scale is.
            var sequence = DOTween.Sequence().SetUpdate(true);
            
            sequence.OnStart(() =>
            {
                // The object is turned on before the fade even when hiding, so a fade-out started
                // from an inactive state can still run.
                _mesh.SetActive(true);
            });
            
            sequence.Append(_material.DOFade(visible ? _originalAlpha : 0f, fadeDuration));
            
            sequence.OnComplete(() =>
            {
                // After a fade-out the object ends inactive; after a fade-in it stays active.
                _mesh.SetActive(visible);
            });
            
            sequence.Play();
        }
    }
}
