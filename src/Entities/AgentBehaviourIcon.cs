/*
 * Enlarges two behaviour icons while the pointer is over this UI element and shrinks them back
 * when it leaves, tweening both with DOTween.
 */
using DG.Tweening;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace RALVALOR.Game.Entities
{
    public class AgentBehaviourIcon : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [Header("Scaling options")]
        [SerializeField]
        private float hoverSizeMultiplier = 1.25f;
        [SerializeField]
        private float hoverSizeDuration = 0.25f;

        [Header("References")]
        [SerializeField]
        private Transform currentBehaviourIcon;
        [SerializeField]
        private Transform failedBehaviourIcon;

        private Vector3 _originalScale;

        private void Awake()
        {
            // The baseline is this object's own scale, not the icons' scale, so both icons tween
            // toward multiples of it. For example, a scale of 1 with the 1.25 multiplier gives
            // 1.25 on hover.
            _originalScale = transform.localScale;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            var targetScale = _originalScale * hoverSizeMultiplier;

            // SetUpdate(true) runs the tween on unscaled time, so hovering still animates when
            // Time.timeScale is zero.
            currentBehaviourIcon.DOScale(targetScale, hoverSizeDuration).SetUpdate(true).Play();
            failedBehaviourIcon.DOScale(targetScale, hoverSizeDuration).SetUpdate(true).Play();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // Both icons return to the stored baseline rather than to whatever scale they had
            // before the hover began.
            currentBehaviourIcon.DOScale(_originalScale, hoverSizeDuration).SetUpdate(true).Play();
            failedBehaviourIcon.DOScale(_originalScale, hoverSizeDuration).SetUpdate(true).Play();
        }
    }
}
