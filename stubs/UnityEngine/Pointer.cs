// The engine stand-in's pointer: the player's down/move/up/click become Input state, UI pointer
// events (enter, exit, down, up, click, drag) and the OnMouse messages of 2D colliders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        static readonly List<Action> pointerQueue = new List<Action>();
        static PointerEventData pointer;
        static GameObject mousePressed, mouseOver;

        /// <summary>Where an object stands on the screen: a UI object by its canvas, others through the main camera.</summary>
        public static Vector2 ScreenPointOf(GameObject go)
        {
            var canvas = go.GetComponentInParent<Canvas>();
            Vector3 p = go.transform.position;
            if (canvas != null && go.transform is RectTransform && canvas.rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay) return p;
            var cam = canvas != null && canvas.rootCanvas.worldCamera != null ? canvas.rootCanvas.worldCamera : Camera.main;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(p) : (Vector2)p;
        }

        internal static Vector3 ScreenToWorldFor(Transform t, Vector2 screen, Camera cam)
        {
            var canvas = t.GetComponentInParent<Canvas>();
            if (canvas != null && canvas.rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay) return new Vector3(screen.x, screen.y, t.position.z);
            cam = cam ?? canvas?.rootCanvas.worldCamera ?? Camera.main;
            if (cam == null) return new Vector3(screen.x, screen.y, t.position.z);
            return cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, t.position.z - cam.transform.position.z));
        }

        /// <summary>What the pointer at a screen point is over: UI graphics topmost first (screen space overlay canvases before the others), then 2D colliders seen by a Physics2DRaycaster.</summary>
        internal static List<RaycastResult> RaycastPointer(Vector2 screen)
        {
            var results = new List<RaycastResult>();
            int order = 0;
            var ui = new List<(Graphic g, bool overlay, int sorting, int order)>();
            foreach (var go in AllObjects(false))
            {
                order++;
                foreach (var g in go.GetComponents<Graphic>())
                {
                    if (!g.isActiveAndEnabled || !g.raycastTarget) continue;
                    var canvas = g.GetComponentInParent<Canvas>();
                    if (canvas == null || !canvas.enabled) continue;
                    if (g.GetComponentsInParent<CanvasGroup>().Any(cg => !cg.blocksRaycasts)) continue;
                    if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, screen, null)) continue;
                    ui.Add((g, canvas.rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay, canvas.rootCanvas.sortingOrder, order));
                }
            }
            foreach (var hit in ui.OrderByDescending(h => h.overlay).ThenByDescending(h => h.sorting).ThenByDescending(h => h.order))
                results.Add(new RaycastResult { gameObject = hit.g.gameObject, screenPosition = screen, worldPosition = hit.g.transform.position, index = results.Count });
            var cam = Camera.main;
            if (cam != null && cam.GetComponent<Physics2DRaycaster>() is Physics2DRaycaster raycaster && raycaster.isActiveAndEnabled)
                foreach (var c in Physics2D.HitsAt(cam.ScreenToWorldPoint(screen)))
                    results.Add(new RaycastResult { gameObject = c.gameObject, module = raycaster, screenPosition = screen, worldPosition = c.transform.position, index = results.Count });
            return results;
        }

        /// <summary>
        /// Only the 2D colliders under Camera.main are found. OnMouse messages therefore never
        /// reach 3D colliders, whereas Unity sends them for both 3D and 2D colliders.
        /// </summary>
        static GameObject MouseTarget(Vector2 screen)
        {
            var cam = Camera.main;
            if (cam == null) return null;
            return Physics2D.HitsAt(cam.ScreenToWorldPoint(screen), Physics2D.DefaultRaycastLayers).FirstOrDefault()?.gameObject;
        }

        static void SendMouse(GameObject go, string message)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (var b in go.GetComponents<MonoBehaviour>()) if (b.isActiveAndEnabled) CallMethod(b, message, null, false);
        }

        // ---- what the player asks for; carried out at the start of the next frame ----
        public static void PointerDown(Vector2 screen) => pointerQueue.Add(() => Down(screen));
        public static void PointerMove(Vector2 screen) => pointerQueue.Add(() => Move(screen));
        public static void PointerUp() => pointerQueue.Add(Up);
        public static void PointerClick(GameObject target) => pointerQueue.Add(() => Click(target));
        public static void KeyDown(KeyCode key) => pointerQueue.Add(() => Input.PressKey(key));

        /// <summary>
        /// Unlike Unity, which gives every left-button press a clickCount of 1, the click count
        /// here is always 1. Unity's input module raises clickCount for quick repeated presses on
        /// the same object.
        /// </summary>
        static void DispatchPointer()
        {
            var queued = pointerQueue.ToArray(); pointerQueue.Clear();
            foreach (var a in queued) a();
            if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && mousePressed != null) SendMouse(mousePressed, "OnMouseDrag");
            if (mouseOver != null) SendMouse(mouseOver, "OnMouseOver");
        }

        static PointerEventData NewPointer(Vector2 screen)
        {
            // Every event here is a left-button event from a single shared pointer. Unity's input
            // module keeps separate pointer data for each mouse button.
            return new PointerEventData(EventSystem.current) { position = screen, pressPosition = screen, button = PointerEventData.InputButton.Left, pointerId = -1 };
        }

        static void Hover(PointerEventData data, GameObject over)
        {
            var oldChain = data.hovered.ToList();
            var newChain = new List<GameObject>();
            for (var t = over != null ? over.transform : null; t != null; t = t.parent) newChain.Add(t.gameObject);
            foreach (var g in oldChain.Where(g => !newChain.Contains(g))) ExecuteEvents.Execute(g, data, ExecuteEvents.pointerExitHandler);
            foreach (var g in Enumerable.Reverse(newChain).Where(g => !oldChain.Contains(g))) ExecuteEvents.Execute(g, data, ExecuteEvents.pointerEnterHandler);
            data.hovered.Clear(); data.hovered.AddRange(newChain);
            data.pointerEnter = over;
        }

        static void Down(Vector2 screen)
        {
            Input.SetMouse(screen);
            Input.Press();
            var hits = RaycastPointer(screen);
            var over = hits.FirstOrDefault();
            pointer = pointer ?? NewPointer(screen);
            pointer.position = screen; pointer.pressPosition = screen; pointer.delta = Vector2.zero;
            pointer.pointerCurrentRaycast = over; pointer.pointerPressRaycast = over;
            Hover(pointer, over.gameObject);
            pointer.eligibleForClick = true;
            pointer.clickTime = Time.unscaledTime;
            pointer.clickCount = 1;
            pointer.rawPointerPress = over.gameObject;
            if (over.gameObject != null)
            {
                var press = ExecuteEvents.ExecuteHierarchy(over.gameObject, pointer, ExecuteEvents.pointerDownHandler)
                    ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over.gameObject);
                pointer.pointerPress = press;
                pointer.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over.gameObject);
                if (pointer.pointerDrag != null) ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.initializePotentialDrag);
            }
            else { pointer.pointerPress = null; pointer.pointerDrag = null; }
            pointer.dragging = false;

            mousePressed = MouseTarget(screen);
            MouseOverChanged(mousePressed);
            SendMouse(mousePressed, "OnMouseDown");
        }

        static void MouseOverChanged(GameObject now)
        {
            if (now == mouseOver) return;
            SendMouse(mouseOver, "OnMouseExit");
            mouseOver = now;
            SendMouse(mouseOver, "OnMouseEnter");
        }

        static void Move(Vector2 screen)
        {
            var last = (Vector2)Input.mousePosition;
            Input.SetMouse(screen);
            pointer = pointer ?? NewPointer(screen);
            pointer.delta = screen - last;
            pointer.position = screen;
            var over = RaycastPointer(screen).FirstOrDefault();
            pointer.pointerCurrentRaycast = over;
            Hover(pointer, over.gameObject);
            if (Input.GetMouseButton(0) && pointer.pointerDrag != null)
            {
                if (!pointer.dragging && (!pointer.useDragThreshold || (screen - pointer.pressPosition).magnitude >= (EventSystem.current?.pixelDragThreshold ?? 10)))
                {
                    ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.beginDragHandler);
                    pointer.dragging = true;
                    if (pointer.pointerPress != pointer.pointerDrag) { ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerUpHandler); pointer.eligibleForClick = false; pointer.pointerPress = null; }
                }
                if (pointer.dragging) ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.dragHandler);
            }
            if (Input.GetMouseButton(0) && mousePressed != null) SendMouse(mousePressed, "OnMouseDrag");
            MouseOverChanged(MouseTarget(screen));
        }

        static void Up()
        {
            Input.Release();
            var screen = (Vector2)Input.mousePosition;
            if (pointer != null)
            {
                var over = RaycastPointer(screen).FirstOrDefault();
                pointer.pointerCurrentRaycast = over;
                if (pointer.pointerPress != null) ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerUpHandler);
                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over.gameObject);
                if (pointer.pointerPress != null && pointer.pointerPress == clickHandler && pointer.eligibleForClick)
                    ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerClickHandler);
                else if (over.gameObject != null && pointer.dragging) ExecuteEvents.ExecuteHierarchy(over.gameObject, pointer, ExecuteEvents.dropHandler);
                if (pointer.pointerDrag != null && pointer.dragging) ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.endDragHandler);
                pointer.eligibleForClick = false; pointer.pointerPress = null; pointer.rawPointerPress = null; pointer.dragging = false; pointer.pointerDrag = null;
            }
            if (mousePressed != null)
            {
                var pressed = mousePressed; mousePressed = null;
                SendMouse(pressed, "OnMouseUp");
                if (MouseTarget(screen) == pressed) SendMouse(pressed, "OnMouseUpAsButton");
            }
        }

        static void Click(GameObject target)
        {
            var screen = ScreenPointOf(target);
            Input.SetMouse(screen);
            var data = NewPointer(screen);
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target, screenPosition = screen };
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            data.rawPointerPress = target;
            data.eligibleForClick = true;
            data.clickCount = 1;
            var press = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            data.pointerPress = press ?? click;
            if (data.pointerPress != null) ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            if (click != null) ExecuteEvents.Execute(click, data, ExecuteEvents.pointerClickHandler);
        }
    }
}
