/*
 * Turns off rendering of the injected world object on initialization. It then shows its own UI
 * element, whose root is sent behind all its siblings.
 */
using RALVALOR.Core.UI;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.UI.FakeWorld
{
  public class FakeWorldController : UiElementController, IInitializable
  {
    [Inject] GameObject _world;

    public void Initialize()
    {
      // Disable world rendering
      _world.SetActive(false);

      // Show this fake world
      CreateUiElementInstance();
    }

    protected override void OnUiElementCreated() => Root.SendToBack();
  }
}
