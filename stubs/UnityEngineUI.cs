// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.EventSystems), its Timeline package
// (UnityEngine.Playables) and its AI module (UnityEngine.AI). Nothing is drawn: the values are kept
// so the start can show them. Written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color selectedColor { get; set; }
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white, selectedColor = Color.white
        };
    }

    public struct Navigation
    {
        public enum Mode { None, Horizontal, Vertical, Automatic, Explicit }
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }

    public class Selectable : Behaviour
    {
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Navigation navigation { get; set; }
        public void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        string value = "";
        public Text textComponent;
        public string text
        {
            get => value;
            set { this.value = value ?? ""; if (textComponent != null) textComponent.text = this.value; }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem es) { }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Select = 9, Deselect = 10, Submit = 15, Cancel = 16 }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        internal void Fire(EventTriggerType type, BaseEventData data)
        {
            foreach (var e in triggers.Where(t => t.eventID == type).ToList()) e.callback.Invoke(data);
        }
    }

    /// <summary>Keeps the selected object; selecting tells the EventTrigger on it, as Unity's does.</summary>
    public class EventSystem : Behaviour
    {
        static EventSystem currentField;
        public static EventSystem current { get => currentField; set => currentField = value; }
        public GameObject firstSelectedGameObject;
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() { current = this; }

        // A mouse press that no `click` aims at lands on empty space, which the input module answers by deselecting.
        void Update() { if (Input.GetMouseButtonDown(0)) SetSelectedGameObject(null); }

        void Start()
        {
            if (currentSelectedGameObject == null && firstSelectedGameObject != null) SetSelectedGameObject(firstSelectedGameObject);
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            var old = currentSelectedGameObject;
            currentSelectedGameObject = selected;
            var data = new BaseEventData(this);
            old?.GetComponent<EventTrigger>()?.Fire(EventTriggerType.Deselect, data);
            selected?.GetComponent<EventTrigger>()?.Fire(EventTriggerType.Select, data);
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public struct Playable
    {
        internal PlayableDirector director;
        public void SetSpeed(double speed) { if (director != null) director.speed = speed; }
    }

    public struct PlayableGraph
    {
        internal PlayableDirector director;
        public Playable GetRootPlayable(int index) => new Playable { director = director };
    }

    /// <summary>A timeline is a list of (time, event) signals the scene gives it, fired as its time passes.</summary>
    public class PlayableDirector : Behaviour
    {
        readonly List<(double time, UnityEvent signal)> signals = new List<(double, UnityEvent)>();
        internal double speed = 1;
        public double time { get; set; }
        public PlayState state { get; private set; }
        public PlayableGraph playableGraph => new PlayableGraph { director = this };

        /// <summary>Stand-in only: a signal on the timeline.</summary>
        public void AddSignal(double at, UnityAction action)
        {
            var e = new UnityEvent();
            e.AddListener(action);
            signals.Add((at, e));
        }

        public void Play() { state = PlayState.Playing; speed = 1; }
        public void Stop() { state = PlayState.Paused; time = 0; }
        public void Pause() { state = PlayState.Paused; }

        void Update()
        {
            if (state != PlayState.Playing) return;
            double before = time;
            // Time advances by unscaled time, so Time.timeScale has no effect here. A Unity
            // director in its default game-time update mode runs on scaled time.
            time += Time.unscaledDeltaTime * speed;
            foreach (var s in signals.Where(s => s.time > before && s.time <= time).ToList())
            {
                s.signal.Invoke();
                if (state != PlayState.Playing) break;
            }
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks toward its destination at speed on the ground plane.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public Vector3 destination { get; set; }
        bool hasPath;
        public Vector3 velocity { get; private set; }

        public Vector3 desiredVelocity
        {
            get
            {
                if (!hasPath || isStopped) return Vector3.zero;
                Vector3 d = destination - transform.position; d.y = 0;
                return d.magnitude <= Math.Max(stoppingDistance, 0.01f) ? Vector3.zero : d.normalized * speed;
            }
        }

        public float remainingDistance { get { Vector3 d = destination - transform.position; d.y = 0; return d.magnitude; } }

        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }

        void Update()
        {
            // The velocity jumps straight to full speed and points straight at the destination,
            // through any obstacle. Unity's agent follows a NavMesh path and speeds up by its
            // acceleration.
            velocity = desiredVelocity;
            Vector3 step = velocity * Time.deltaTime;
            if (step.magnitude > remainingDistance) step = step.normalized * remainingDistance;
            transform.position += step;
            if (updateRotation && velocity != Vector3.zero) transform.rotation = Quaternion.LookRotation(velocity);
        }
    }
}
