// Stand-in for Unity's EventSystem pointer dispatch (UnityEngine.EventSystems): the stand-in's own PointerInput.Click.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// A left-button click on a GameObject as the EventSystem's input module sends it: pointer down
    /// (bubbling up to the first object with a down handler), pointer up on the pressed object, then
    /// pointer click when the click handler is the same and the event is still eligible for a click.
    /// A handler is any active and enabled component implementing the interface. The object must be
    /// active in hierarchy and hittable: no disabled Canvas and no CanvasGroup with blocksRaycasts
    /// off above it. Returns false when nothing handled the press or click.
    /// </summary>
    public static class PointerInput
    {
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy || !IsHittable(go))
            {
                return false;
            }

            var eventData = new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left,
                eligibleForClick = true,
                clickCount = 1,
                clickTime = Time.realtimeSinceStartup,
            };
            eventData.pointerEnter = go;
            eventData.rawPointerPress = go;

            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(eventData));
            GameObject clickHandler = GetEventHandler<IPointerClickHandler>(go);
            if (pressed == null)
            {
                pressed = clickHandler;
            }
            eventData.pointerPress = pressed;
            eventData.pointerClick = clickHandler;

            if (pressed == null)
            {
                return false;
            }

            Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(eventData));

            GameObject releaseClickHandler = GetEventHandler<IPointerClickHandler>(go);
            if (eventData.pointerClick != null && eventData.pointerClick == releaseClickHandler && eventData.eligibleForClick)
            {
                Execute<IPointerClickHandler>(eventData.pointerClick, h => h.OnPointerClick(eventData));
            }

            eventData.eligibleForClick = false;
            eventData.pointerPress = null;
            eventData.rawPointerPress = null;
            return true;
        }

        private static bool IsHittable(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled)
                {
                    return false;
                }
            }
            return CanvasGroup.GroupsAllow(go.transform, g => g.blocksRaycasts);
        }

        private static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            var result = new List<T>();
            if (go == null || !go.activeInHierarchy)
            {
                return result;
            }
            foreach (T handler in go.GetComponents<T>())
            {
                if (!(handler is Behaviour b) || b.enabled)
                {
                    result.Add(handler);
                }
            }
            return result;
        }

        private static bool Execute<T>(GameObject go, Action<T> send) where T : class, IEventSystemHandler
        {
            var handlers = Handlers<T>(go);
            foreach (var h in handlers)
            {
                try
                {
                    send(h);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        private static GameObject ExecuteHierarchy<T>(GameObject root, Action<T> send) where T : class, IEventSystemHandler
        {
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, send))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        private static GameObject GetEventHandler<T>(GameObject root) where T : class, IEventSystemHandler
        {
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
