/*
 * Entity that handles an interaction between an interacting and an interacted game object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RALVALOR.Game.Entities {
	public interface IInteractableEntity {
		void Interact(GameObject interactingGameObject, GameObject interactedGameObject);
	}
}
