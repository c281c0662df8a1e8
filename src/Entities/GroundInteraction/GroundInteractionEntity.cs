/*
 * Plays a surface-specific effect and sound when the player clicks the ground. Update skips clicks
 * over colliders or UI, turns the mouse position into a world point and looks up the tile there.
 * Missing and unexplored tiles get no response. ShowVisualEffect asks
 * GroundInteractionTypeExtensions for the tile's interaction type, takes the matching prefab from
 * this component's serialized fields and spawns it through the injected factories. It then posts a
 * footstep event tagged with the matching surface switch. The three extension methods are switch
 * tables, so a new tile or interaction type needs a case in each one, or it throws.
 */
using JetBrains.Annotations;
using System;
using UnityEngine;
using UnityEngine.VFX;
using Zenject;
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Game.FX.VisualEffects;
using RALVALOR.Game.Util;

namespace RALVALOR.Game.Entities.GroundInteraction
{
  public class GroundInteractionEntity : MonoBehaviour
  {
    /// <summary>
    /// One prefab per GroundInteractionType. GetPrefabFor reads them through the read-only
    /// properties below.
    /// </summary>
    [SerializeField] private GameObject plainGroundInteraction;
    [SerializeField] private GameObject forestGroundInteraction;
    [SerializeField] private GameObject rockGroundInteraction;
    [SerializeField] private GameObject poppyFieldGroundInteraction;
    [SerializeField] private GameObject toadPondGroundInteraction;
    [SerializeField] private GameObject mushroomSwampGroundInteraction;
    [SerializeField] private GameObject copperOreGroundInteraction;
    [SerializeField] private GameObject ruinOreGroundInteraction;
    [SerializeField] private GameObject waterGroundInteraction;

    /// <summary>
    /// Passed to Spawn for every click effect.
    /// </summary>
    [SerializeField] private float groundInteractionDuration;

    [Inject] private IUIService          _uiService;
    [Inject] private ITileService        _tileService;
    [Inject] private VisualEffectFactories _visualEffectFactories;
    [Inject] private UnityEngine.Camera  _mainCamera;

    public GameObject PlainGroundInteraction        => plainGroundInteraction;
    public GameObject ForestGroundInteraction       => forestGroundInteraction;
    public GameObject RockGroundInteraction         => rockGroundInteraction;
    public GameObject PoppyFieldGroundInteraction   => poppyFieldGroundInteraction;
    public GameObject ToadPondGroundInteraction     => toadPondGroundInteraction;
    public GameObject MushroomSwampGroundInteraction => mushroomSwampGroundInteraction;
    public GameObject CopperOreGroundInteraction    => copperOreGroundInteraction;
    public GameObject RuinOreGroundInteraction      => ruinOreGroundInteraction;
    public GameObject WaterGroundInteraction        => waterGroundInteraction;

    public void Update()
    {
      // GetMouseButtonDown is true only in the frame the left button goes down, so holding the
      // button spawns one effect.
      if (Input.GetMouseButtonDown(0) && !_uiService.MouseIsOverColliderOrUI)
      {
        var clickPosition = _mainCamera.ScreenToWorldPointNoCollider(Input.mousePosition, 0);

        var position = clickPosition.ToPosition();

        // Exists is checked before Get, so clicks off the map do nothing.
        if (!_tileService.Exists(position))
        {
          return;
        }

        var tile = _tileService.Get(position);
        // Unexplored tiles give neither an effect nor a sound.
        if (!tile.IsExplored)
        {
          return;
        }

        ShowVisualEffect(tile, clickPosition);
      }
    }

    /// <summary>
    /// The effect is spawned at the exact click point, not at a tile centre.
    /// </summary>
    private void ShowVisualEffect([NotNull] ITile tile, Vector3 worldPosition)
    {
      var type = GroundInteractionTypeExtensions.GetTypeFor(tile);

      var prefab = type.GetPrefabFor(this);

      var visualEffect = _visualEffectFactories.GetFactory(prefab)
        .Spawn(worldPosition, groundInteractionDuration);

      // Names the instance after its type, e.g. "Forest".
      visualEffect.name = type.ToString();

      // The surface switch is set on the effect's game object before the footstep event is posted
      // on that same object, so the event plays with that surface value.
      FabricEventManager.SetSwitch(FabricSwitchName.SurfaceType,
        type.ToFabricSurfaceTypeSwitchValue().ToString(), visualEffect.gameObject);
      FabricEventManager.PostEvent(FabricEventName.Player_Footstep, visualEffect.gameObject);
    }
  }

  public static class GroundInteractionTypeExtensions
  {
    /// <summary>
    /// Ruin maps to the Crystal switch value, and every other type maps to the value of the same
    /// name. An unlisted value throws.
    /// </summary>
    public static FabricSurfaceTypeSwitchValue ToFabricSurfaceTypeSwitchValue(
      this GroundInteractionType type)
    {
      return type switch
      {
        GroundInteractionType.Plain          => FabricSurfaceTypeSwitchValue.Plain,
        GroundInteractionType.Forest         => FabricSurfaceTypeSwitchValue.Forest,
        GroundInteractionType.Rock           => FabricSurfaceTypeSwitchValue.Rock,
        GroundInteractionType.PoppyField     => FabricSurfaceTypeSwitchValue.PoppyField,
        GroundInteractionType.ToadPond       => FabricSurfaceTypeSwitchValue.ToadPond,
        GroundInteractionType.MushroomSwamp  => FabricSurfaceTypeSwitchValue.MushroomSwamp,
        GroundInteractionType.CopperOre      => FabricSurfaceTypeSwitchValue.CopperOre,
        GroundInteractionType.Ruin           => FabricSurfaceTypeSwitchValue.Crystal,
        GroundInteractionType.Water          => FabricSurfaceTypeSwitchValue.Water,
        _                                    => throw new ArgumentOutOfRangeException(nameof(type), type, null)
      };
    }

    /// <summary>
    /// Ruin takes RuinOreGroundInteraction. An unlisted type throws ArgumentOutOfRangeException.
    /// </summary>
    public static GameObject GetPrefabFor(this GroundInteractionType type, GroundInteractionEntity entity)
    {
      return type switch
      {
        GroundInteractionType.Plain          => entity.PlainGroundInteraction,
        GroundInteractionType.Forest         => entity.ForestGroundInteraction,
        GroundInteractionType.Rock           => entity.RockGroundInteraction,
        GroundInteractionType.PoppyField     => entity.PoppyFieldGroundInteraction,
        GroundInteractionType.ToadPond       => entity.ToadPondGroundInteraction,
        GroundInteractionType.MushroomSwamp  => entity.MushroomSwampGroundInteraction,
        GroundInteractionType.CopperOre      => entity.CopperOreGroundInteraction,
        GroundInteractionType.Ruin           => entity.RuinOreGroundInteraction,
        GroundInteractionType.Water          => entity.WaterGroundInteraction,
        _                                    => throw new ArgumentOutOfRangeException()
      };
    }

    public static GroundInteractionType GetTypeFor([NotNull] ITile tile)
    {
      // Water takes precedence over the tile type: any water level other than None gives Water,
      // e.g. a flooded Forest tile gives Water.
      if (tile.TileWater.WaterLevel != Core.Models.Water.WaterLevel.None)
      {
        return GroundInteractionType.Water;
      }

      // A tile type with no case here throws, and Update does not catch it.
      return tile.Type switch
      {
        TileType.Plain         => GroundInteractionType.Plain,
        TileType.Forest        => GroundInteractionType.Forest,
        TileType.Rock          => GroundInteractionType.Rock,
        TileType.ToadPond      => GroundInteractionType.ToadPond,
        TileType.MushroomSwamp => GroundInteractionType.MushroomSwamp,
        TileType.PoppyField    => GroundInteractionType.PoppyField,
        TileType.CopperOre     => GroundInteractionType.CopperOre,
        TileType.Ruin          => GroundInteractionType.Ruin,
        _                      => throw new ArgumentOutOfRangeException()
      };
    }
  }
}
