/*
 * Shows one tile decoration. It removes itself when the decoration is destroyed and toggles its
 * sprite with the decoration's visibility. On water level changes it hides or shows its children
 * and switches between the underwater tint and the sprite's starting color.
 */
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.TileDecorations;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities
{
	public class DecorationEntity : MonoBehaviour
	{
		[Inject] private IDecoration _decoration;
		[Inject] private Graphics _graphics;
		[Inject] private ITile _tile;

		private Color _originalColor;
		private SpriteRenderer _spriteRenderer;

		private void Awake()
		{
			_spriteRenderer = GetComponentInChildren<SpriteRenderer>();
			// Caches the starting color so UpdateColor can restore it after an underwater tint.
			_originalColor = _spriteRenderer.color;
		}

		private void Start()
		{
			_decoration.OnDestroyedAsObservable()
				.SmartObserveOnMainThread()
				.Subscribe(_ => { Destroy(gameObject); })
				.AddTo(this);

			_decoration.OnVisibilityChangedAsObservable()
				.SmartObserveOnMainThread()
				.StartWith(_decoration.IsVisible) // Just to trigger it right away
				.Subscribe(visible =>
				{
					_spriteRenderer.gameObject.SetActive(visible);
				})
				.AddTo(this);

			gameObject.ScaleSpritesAccordingToCameraAngle();
			gameObject.ScaleColliders2DAccordingToCameraAngle();
		}

		public void OnWaterLevelChanged(WaterLevel waterLevel)
		{
			gameObject.SetChildrenActivity(waterLevel.ShouldShowDecoration());
			UpdateColor(waterLevel == WaterLevel.Underwater);
		}

		private void UpdateColor(bool tint)
		{
			// The tint is looked up on each call from the tile's biome, type and style.
			var color = tint
				? _graphics.GetDecorationSettings(_tile.Biome, _tile.Type, _tile.Style).UnderwaterDecorationColorTint
				: _originalColor;
			_spriteRenderer.color = color;
		}
	}
}
