// The host/test side of the Unity stand-in: runs frames, builds scene objects, sets input and device state, reads what the game recorded.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class StandIn
    {
        internal static readonly List<Exception> exceptions = new List<Exception>();

        // Raised at the end of Reset, for a host's own state.
        public static event Action OnReset;

        // Debug.Log* also goes to the console (stdout for Log, stderr for the rest).
        public static bool LogToConsole { get; set; } = true;

        // Exceptions game code threw inside a message, coroutine, pointer event or scene builder (Unity logs and goes on; so does this loop).
        public static IReadOnlyList<Exception> Exceptions
        {
            get { return exceptions; }
        }

        // ----- frame loop -----

        // Runs frames: pending scene loads, Start, Update, coroutines, tweens, layout, end-of-frame destroys; Time advances by frameSeconds * timeScale.
        public static void Step(int frames = 1, float frameSeconds = 1f / 60f)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.BeginFrame(frameSeconds);
                Input.BeginFrame();
                Application.FinishLoads();
                PlayerLoop.RunFrame();
            }
        }

        // Runs frames in real time at about `fps` until Application.Quit is called or keepRunning returns false; then saves PlayerPrefs (as Unity does on quit).
        public static void RunRealTime(Func<bool> keepRunning, int fps = 60)
        {
            Stopwatch clock = Stopwatch.StartNew();
            double frame = 1.0 / fps;
            double last = 0.0;
            while (!Application.quitRequested && (keepRunning == null || keepRunning()))
            {
                double now = clock.Elapsed.TotalSeconds;
                Step(1, (float)Math.Min(now - last, 0.1));
                last = now;
                double sleep = frame - (clock.Elapsed.TotalSeconds - now);
                if (sleep > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(sleep));
                }
            }
            PlayerPrefs.Save();
        }

        // Destroys every object at once (no messages), clears coroutines, tweens, Time, Input, Screen, recordings, EventSystem.current,
        // PlayerPrefs (memory, FilePath = null) and logMessageReceived. Registered scenes stay.
        public static void Reset()
        {
            PlayerLoop.DestroyAll();
            CoroutineRunner.Clear();
            LayoutPass.Clear();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            EventSystem.ResetAll();
            PlayerPrefs.Reset();
            Screen.Reset();
            SystemInfo.deviceId = SystemInfo.DefaultDeviceId;
            Handheld.vibrations = 0;
            exceptions.Clear();
            LeanTween.ResetState();
            FB.ResetState();
            GoogleMobileAds.Api.AdMobStandIn.ResetState();
            Advertisements.UnityAdsStandIn.ResetState();
            if (OnReset != null)
            {
                OnReset();
            }
        }

        // ----- scenes -----

        // Application.LoadLevelAdditiveAsync(name) runs `build` on the next frame.
        public static void RegisterScene(string name, Action build)
        {
            Application.scenes[name] = build;
        }

        // What loading a scene does for one object: a GameObject (with a RectTransform) carrying T, under `parent` if given;
        // `wire` (optional) sets references to objects that already exist; then the still-null inspector references are
        // filled (see Fill) and only then is the object activated, so T's Awake sees them all.
        public static T Create<T>(string name = null, Transform parent = null, Action<T> wire = null) where T : Component
        {
            return Build(name, parent, false, wire);
        }

        // The same as Create, but the object is a prefab: an asset outside the scene (no Awake, Start, Update) for Instantiate to copy.
        public static T Prefab<T>(string name = null, Action<T> wire = null) where T : Component
        {
            return Build(name, null, true, wire);
        }

        private static T Build<T>(string name, Transform parent, bool asset, Action<T> wire) where T : Component
        {
            GameObject go = new GameObject(name ?? typeof(T).Name);
            go.activeSelfFlag = false;
            go.isAssetRoot = asset;
            go.AddComponent<RectTransform>();
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            T component = (T)go.AddComponent(typeof(T));
            if (wire != null)
            {
                wire(component);
            }
            Fill(component);
            go.SetActive(true);
            return component;
        }

        // Fills each still-null inspector reference of c (public or [SerializeField] fields of c's own classes, and inside their
        // [Serializable] holders): a Component type gets a child GameObject named after the field carrying it (with a RectTransform),
        // a GameObject a blank child, a Sprite/Material/AudioClip/Texture2D a blank instance. Left alone: GameObject fields named
        // Prefab*, fields the inspector hides or shows read-only ([HideInInspector], or a PropertyAttribute other than Tooltip,
        // such as the project's [Disabled]: the code sets those), abstract types, arrays and lists.
        // The children's own components are not filled (call Fill or Create for those).
        public static void Fill(Component c)
        {
            FillObject(c, c.transform, c.GetType(), 0);
        }

        private static void FillObject(object target, Transform under, Type type, int depth)
        {
            if (depth > 5)
            {
                return;
            }
            for (Type t = type; t != null && t.Assembly != typeof(StandIn).Assembly && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serializer.IsInspectorField(f) || SetByCode(f))
                    {
                        continue;
                    }
                    object value = f.GetValue(target);
                    Type ft = f.FieldType;
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if (value as Object == null)
                        {
                            Object made = Blank(ft, f.Name, under);
                            if (made != null)
                            {
                                f.SetValue(target, made);
                            }
                        }
                    }
                    else if (value != null && Serializer.IsSerializableClass(ft))
                    {
                        FillObject(value, under, ft, depth + 1);
                    }
                }
            }
        }

        private static bool SetByCode(FieldInfo f)
        {
            foreach (object a in f.GetCustomAttributes(true))
            {
                if (a is HideInInspector || (a is PropertyAttribute && !(a is TooltipAttribute)))
                {
                    return true;
                }
            }
            return false;
        }

        private static Object Blank(Type type, string fieldName, Transform under)
        {
            if (type.IsAbstract)
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                if (fieldName.StartsWith("Prefab", StringComparison.Ordinal))
                {
                    return null;
                }
                return NewChild(fieldName, under);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject child = NewChild(fieldName, under);
                return child.AddComponent(type);
            }
            Object asset;
            if (type == typeof(Sprite))
            {
                asset = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
            }
            else if (type == typeof(Texture2D))
            {
                asset = new Texture2D(1, 1);
            }
            else if (type == typeof(Material) || type == typeof(AudioClip))
            {
                asset = (Object)Activator.CreateInstance(type, true);
            }
            else
            {
                return null;
            }
            asset.name = fieldName;
            return asset;
        }

        private static GameObject NewChild(string name, Transform under)
        {
            GameObject child = new GameObject(name);
            child.AddComponent<RectTransform>();
            child.transform.SetParent(under, false);
            return child;
        }

        // ----- device, screen, input -----

        // Input.GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key)
        {
            Input.keysDownNextFrame.Add(key);
        }

        // Input.GetMouseButton(button) until set otherwise.
        public static void SetMouseButton(int button, bool held)
        {
            Input.mouseHeld[button] = held;
        }

        // Input.touches / touchCount until set otherwise (no argument: no touch).
        public static void SetTouches(params Touch[] touches)
        {
            Input.touchList = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        public static string DeviceId
        {
            get { return SystemInfo.deviceId; }
            set { SystemInfo.deviceId = value; }
        }

        // ----- what the game did -----

        public static IReadOnlyList<string> OpenedUrls
        {
            get { return Application.openedUrls; }
        }

        public static bool QuitRequested
        {
            get { return Application.quitRequested; }
        }

        public static int VibrationCount
        {
            get { return Handheld.vibrations; }
        }

        // ----- animator clips -----

        // Gives the Animator's controller a clip (Instantiate copies it): SetTrigger(trigger), or Play(state), makes `state` the
        // current state and, `seconds` into the clip, calls `function` (if given) on the GameObject's behaviours, with `argument`
        // (an int or a string) if the function takes one. Another call with the same trigger adds another event to that clip.
        // trigger null: the default state, played whenever the Animator starts running.
        public static void AddClip(Animator animator, string trigger, string state, float seconds, string function = null, object argument = null)
        {
            animator.clips.Add(new ClipEvent
            {
                trigger = trigger,
                state = state,
                time = seconds,
                function = function,
                intParameter = argument is int i ? i : 0,
                stringParameter = argument as string
            });
        }

        public static IReadOnlyList<string> AnimatorTriggers(Animator animator)
        {
            return animator.triggers;
        }

        // ----- pointer events (to the first handler from target up its parents, as ExecuteEvents does) -----
        // position defaults to the centre of target's rect on the screen. Each returns the object that handled the event, or null.

        public static GameObject PointerDown(GameObject target, Vector2? position = null)
        {
            PointerEventData data = Pointer(target, position, Vector2.zero);
            return PointerDispatch.Execute<IPointerDownHandler>(target, h => h.OnPointerDown(data));
        }

        public static GameObject PointerUp(GameObject target, Vector2? position = null)
        {
            PointerEventData data = Pointer(target, position, Vector2.zero);
            return PointerDispatch.Execute<IPointerUpHandler>(target, h => h.OnPointerUp(data));
        }

        // A tap: Button.onClick runs (if interactable), a Toggle flips.
        public static GameObject Click(GameObject target, Vector2? position = null)
        {
            PointerEventData data = Pointer(target, position, Vector2.zero);
            return PointerDispatch.Execute<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        public static GameObject PointerEnter(GameObject target, Vector2? position = null)
        {
            PointerEventData data = Pointer(target, position, Vector2.zero);
            return PointerDispatch.Execute<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
        }

        public static GameObject Drag(GameObject target, Vector2 position, Vector2 delta)
        {
            PointerEventData data = Pointer(target, position, delta);
            data.pressPosition = position - delta;
            return PointerDispatch.Execute<IDragHandler>(target, h => h.OnDrag(data));
        }

        private static PointerEventData Pointer(GameObject target, Vector2? position, Vector2 delta)
        {
            Vector2 p = position ?? ScreenCentre(target);
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = p;
            data.pressPosition = p;
            data.delta = delta;
            return data;
        }

        private static Vector2 ScreenCentre(GameObject target)
        {
            RectTransform rt = target == null ? null : target.transform as RectTransform;
            if (rt == null)
            {
                return Vector2.zero;
            }
            return rt.TransformPoint(new Vector3(rt.rect.center.x, rt.rect.center.y, 0f));
        }
    }
}
