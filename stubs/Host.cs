// Stand-in for the host program that runs a Unity game (UnityEngine): it holds the scenes built in code,
// loads them, steps frames (fixed step, physics, Update, invokes, coroutines, tweens), and passes on
// the player's keys, touches and pointer events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static readonly List<Vector2> Touches = new List<Vector2>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string Scene;
        public static bool Quit;
        public static int Frame;
        internal static int Building;
        internal static readonly List<Component> Components = new List<Component>();
        internal static string PendingScene;
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        static float _fixedTime;

        internal static void Fail(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine(e);
        }

        public static void LoadScene(string name)
        {
            foreach (var o in Objects) o.destroyed = true;
            Objects.Clear();
            Components.Clear();
            Routines.Clear();
            Invokes.Clear();
            DG.Tweening.Tween.All.Clear();
            Physics2D.Contacts.Clear();
            Scene = name;
            Building++;
            Scenes[name]();
            Building--;
            foreach (var o in Objects.ToList()) if (o.transform.parent == null && o.activeSelf) o.Wake();
        }

        static void Broadcast(string message)
        {
            foreach (var b in Components.OfType<MonoBehaviour>().ToList())
                if (b.live && b.Message(message) != null && b.gameObject.activeInHierarchy) b.Send(message);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var r in Routines.ToList()) if (!r.Done && ready(r)) r.Next();
            Routines.RemoveAll(r => r.Done);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !Quit; i++)
            {
                Frame++;
                Time.time += Time.deltaTime;
                foreach (var b in Components.OfType<MonoBehaviour>().ToList())
                    if (b.live && !b.started && b.gameObject.activeInHierarchy) { b.started = true; b.Send("Start"); }
                for (_fixedTime += Time.deltaTime; Time.timeScale > 0 && _fixedTime >= Time.fixedDeltaTime - 1e-6f; _fixedTime -= Time.fixedDeltaTime)
                {
                    Broadcast("FixedUpdate");
                    Physics2D.Simulate();
                    Resume(r => r.Routine.Current is WaitForFixedUpdate);
                }
                Broadcast("Update");
                foreach (var call in Invokes.Where(c => Time.time >= c.Time - 1e-5f).ToList())
                {
                    if (call.Repeat > 0) call.Time += call.Repeat; else Invokes.Remove(call);
                    call.Owner.Send(call.Method);
                }
                Resume(r => r.Routine.Current == null && r.Frame < Frame || r.Routine.Current is WaitForSeconds w && Time.time >= w.Until - 1e-5f);
                DG.Tweening.Tween.UpdateAll();
                if (PendingScene != null)
                {
                    var scene = PendingScene;
                    PendingScene = null;
                    LoadScene(scene);
                }
            }
        }

        static GameObject Target(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

        // Pointer events go to the nearest object, from the target up, that handles them, as Unity's event system does.
        static void Send<T>(GameObject target, Action<T> call)
        {
            for (var t = target.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.OfType<T>().ToList();
                handlers.ForEach(call);
                if (handlers.Count > 0) return;
            }
        }

        /// <summary>
        /// Unlike Unity's event system, which raycasts from the pointer, the target is picked by
        /// name, and down, up and click reach it at once with no frame between them.
        /// </summary>
        public static void Click(string name)
        {
            var target = Target(name);
            var e = new PointerEventData { position = target.transform.position };
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(e));
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(e));
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(e));
        }

        // A touch put down at the centre of the target, dragged by offset for the given frames, then lifted.
        public static void Drag(string name, Vector2 offset, int frames)
        {
            var target = Target(name);
            var e = new PointerEventData { position = target.transform.position };
            Touches.Add(e.position);
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(e));
            e.position = Touches[0] = e.position + offset;
            for (int i = 0; i < frames; i++)
            {
                // Unity also sends begin and end drag events and needs the pointer to pass a drag
                // threshold; here only OnDrag is sent, once a frame, at the moved position.
                Send<IDragHandler>(target, h => h.OnDrag(e));
                Step();
            }
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(e));
            Touches.Clear();
        }
    }
}
