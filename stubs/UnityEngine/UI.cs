// Stand-in for the engine's UI (UnityEngine.UI, .Events, .EventSystems, .Video): the UI
// components hold their state and nothing is drawn; a Button's onClick is a UnityEvent that the
// host invokes when it presses the button (Engine.Click).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        // calls wired like a scene file's: a target object and a method found by name
        internal readonly List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void RemoveListener(UnityAction a) => listeners.Remove(a);
        /// <summary>Wires the event to a handler by name, as a scene file holds it (copies follow Instantiate).</summary>
        public void AddPersistentListener(Object target, string method, object arg = null) => persistent.Add((target, method, arg));
        public void Invoke()
        {
            foreach (var p in persistent.ToArray())
            {
                if (!p.target) continue;
                MethodInfo m = p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == p.method && x.GetParameters().Length == (p.arg == null ? 0 : 1));
                if (m == null) { Debug.LogError("Missing handler " + p.method + " on " + p.target); continue; }
                try { m.Invoke(m.IsStatic ? null : p.target, p.arg == null ? null : new[] { p.arg }); }
                catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
            }
            foreach (UnityAction a in listeners.ToArray())
            {
                try { a(); } catch (Exception e) { Engine.LogException(e); }
            }
        }
        internal void CopyInto(UnityEvent e, Func<Object, Object> remap)
        {
            // Runtime listeners are copied to the clone as well. In Unity, Instantiate copies only
            // persistent listeners, because those added with AddListener are not serialized.
            e.listeners.AddRange(listeners);
            foreach (var p in persistent) e.persistent.Add((remap(p.target), p.method, p.arg));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        /// <summary>
        /// The event system argument is ignored.
        /// </summary>
        public PointerEventData(EventSystem es) { }
    }
    public struct RaycastResult { public GameObject gameObject; }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }

    public class EventSystem : Behaviour
    {
        static EventSystem fallback;
        public static EventSystem current
        {
            get
            {
                // Unity returns null when no EventSystem is enabled; this stub instead makes one
                // that is kept across scene loads.
                var es = Object.FindObjectOfType<EventSystem>();
                if (es) return es;
                if (!fallback) { var go = new GameObject("EventSystem"); fallback = go.AddComponent<EventSystem>(); Object.DontDestroyOnLoad(go); }
                return fallback;
            }
        }
        internal static bool pointerOverUI;
        internal static GameObject pressed;
        /// <summary>No layout is computed: under the pointer lie the pressed button and its parents.</summary>
        public void RaycastAll(PointerEventData e, List<RaycastResult> results)
        {
            for (Transform t = pressed != null && pointerOverUI ? pressed.transform : null; t != null; t = t.parent)
                results.Add(new RaycastResult { gameObject = t.gameObject });
        }
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceCamera }
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Mask : Behaviour { public bool showMaskGraphic { get; set; } = true; }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint }
        public Transition transition { get; set; } = Transition.ColorTint;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();
        internal override Component CloneFor(GameObject target)
        {
            var b = (Button)base.CloneFor(target);
            b.onClick = new ButtonClickedEvent();
            onClick.CopyInto(b.onClick, o => o);
            return b;
        }
        internal void Remap(Func<Object, Object> remap)
        {
            var old = onClick;
            onClick = new ButtonClickedEvent();
            old.CopyInto(onClick, remap);
        }
    }

    public class Toggle : Selectable { }

    public class ScrollRect : Behaviour
    {
        public enum MovementType { Unrestricted, Elastic }
        public RectTransform content { get; set; }
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public Vector2 velocity { get; set; }
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { Url }
    public class VideoPlayer : Behaviour
    {
        public bool playOnAwake { get; set; } = true;
        public VideoSource source { get; set; }
        public string url { get; set; }
        public bool isLooping { get; set; }
        public bool isPrepared { get; private set; }
        public Texture texture { get; private set; }
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public event ErrorEventHandler errorReceived;
        /// <summary>Fetches the video through WWW; its frame is a blank texture (nothing is decoded).</summary>
        public void Prepare()
        {
            // Unlike Unity, Prepare blocks until the download ends, and isPrepared is already set
            // when it returns.
            var www = new WWW(url);
            texture = new Texture2D(4, 4);
            isPrepared = www.error == null;
            if (!isPrepared) Debug.LogError("VideoPlayer cannot play url " + url + ": " + www.error);
            if (!isPrepared && errorReceived != null) errorReceived(this, www.error);
        }
        public void Play() { if (!isPrepared) Prepare(); }
        public void Stop() { }
    }
}

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Presses the active button of that name, as a finger would: pointer down and up, then onClick. A hidden or disabled button does nothing.</summary>
        public static bool Click(string name)
        {
            Button b = AllObjects().Where(g => g.name == name && g.activeInHierarchy)
                .Select(g => g.GetComponent<Button>()).FirstOrDefault(x => x != null && x.enabled);
            if (b == null) return false;
            // a press arrives within a frame, after the Start of everything shown since the last one
            foreach (MonoBehaviour m in Running())
                if (!m.started && m.gameObject.activeInHierarchy && m.enabled) { m.started = true; Call(m, "Start"); }
            EventSystem.pointerOverUI = true;
            EventSystem.pressed = b.gameObject;
            try
            {
                var e = new PointerEventData(EventSystem.current);
                foreach (var h in b.gameObject.GetComponents<IPointerDownHandler>()) Guard(() => h.OnPointerDown(e));
                foreach (var h in b.gameObject.GetComponents<IPointerUpHandler>()) Guard(() => h.OnPointerUp(e));
                foreach (var h in b.gameObject.GetComponents<IPointerClickHandler>()) Guard(() => h.OnPointerClick(e));
                b.onClick.Invoke();
            }
            finally { EventSystem.pointerOverUI = false; }
            return true;
        }
        static void Guard(Action a) { try { a(); } catch (Exception ex) { LogException(ex); } }

        /// <summary>The renderer's stand-in: the scene, every visible Text with its object's name, the active buttons.</summary>
        public static string Show()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("scene: " + ActiveScene);
            foreach (GameObject g in Ordered())
            {
                Text t = g.GetComponent<Text>();
                if (t != null && t.enabled && t.text.Length > 0) sb.AppendLine("  text " + g.name + ": " + t.text.Replace("\n", " / "));
            }
            var buttons = Ordered().Where(g => g.GetComponent<Button>() is Button b && b.enabled).Select(g => g.name);
            sb.AppendLine("  buttons: " + string.Join(", ", buttons.Distinct()));
            return sb.ToString();
        }
        static IEnumerable<GameObject> Ordered()
        {
            foreach (GameObject root in AllObjects().Where(g => g.transform.parent == null))
                foreach (GameObject g in Walk(root)) yield return g;
        }
        static IEnumerable<GameObject> Walk(GameObject g)
        {
            if (!g.activeInHierarchy) yield break;
            yield return g;
            foreach (Transform c in g.transform.children.ToArray())
                foreach (GameObject x in Walk(c.gameObject)) yield return x;
        }
    }
}
