using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Button = UnityEngine.UI.Button;

namespace RALVALOR.Host
{
    /// <summary>
    /// A left click on a thing in the world, found by its name (without "(Clone)") or its kind (its entity's type
    /// without "Entity": Agent, Building, Caravan, LocustHive), the index-th of them from 1 (leaving out what a canvas
    /// group fades out): it gets the pointer down and click as from Unity's raycaster; a button of a world-space canvas
    /// is pressed if it and its canvas group are interactable.
    /// </summary>
    public static class WorldClick
    {
        public static GameObject Find(string name, int index)
        {
            return UnityEngine.Object.FindObjectsOfType<Transform>().Select(transform => transform.gameObject)
                .Where(gameObject => Matches(gameObject, name) && Shown(gameObject.transform)).Skip(index - 1).FirstOrDefault();
        }

        public static void Click(GameObject thing)
        {
            if (thing.GetComponent<Button>() is { } button)
            {
                if (button.interactable && Interactable(thing.transform))
                {
                    button.onClick.Invoke();
                }

                return;
            }

            var data = new PointerEventData { button = PointerEventData.InputButton.Left };
            foreach (IPointerDownHandler handler in thing.GetComponents<IPointerDownHandler>())
            {
                handler.OnPointerDown(data);
            }

            foreach (IPointerClickHandler handler in thing.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(data);
            }
        }

        private static bool Shown(Transform transform)
        {
            for (; transform != null; transform = transform.parent)
            {
                if (transform.GetComponent<CanvasGroup>() is { alpha: <= 0f })
                {
                    return false;
                }
            }

            return true;
        }

        private static bool Interactable(Transform transform)
        {
            for (; transform != null; transform = transform.parent)
            {
                if (transform.GetComponent<CanvasGroup>() is { interactable: false })
                {
                    return false;
                }
            }

            return true;
        }

        private static bool Matches(GameObject gameObject, string name)
        {
            return gameObject.name.Replace("(Clone)", "") == name ||
                   gameObject.GetComponents<IEventSystemHandler>().Any(handler => handler.GetType().Name == name + "Entity");
        }
    }
}
