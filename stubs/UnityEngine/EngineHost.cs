// Stand-in for the Unity player loop: the host's part only. It keeps the scene's objects, runs the engine
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), Invoke calls, coroutines and
// tweens on game time, clones objects for Instantiate and destroys them. Start (example/) and the tests
// drive it: NewScene() for a fresh scene, Step()/Run() to let frames pass.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal sealed class PendingInvoke
        {
            public string MethodName;
            public float DueTime;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        private static bool loading;
        private static bool inFrame;

        /// <summary>Frame callbacks of the package stand-ins (tweens), run after the scripts' Update.</summary>
        internal static event Action<float> AfterUpdate;

        /// <summary>The last scene SceneManager.LoadScene was asked for.</summary>
        public static string LoadedScene { get; internal set; }

        /// <summary>True once Application.Quit has been called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The platform Application.platform reports.</summary>
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>Destroys every object and starts a fresh scene; objects made until the first Step are the
        /// scene's own, and wake together then, as when Unity loads a scene.</summary>
        public static void NewScene()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear();
            toDestroy.Clear();
            AfterUpdate?.Invoke(-1f);
            Time.ResetClock();
            LoadedScene = null;
            QuitRequested = false;
            Platform = RuntimePlatform.LinuxPlayer;
            loading = true;
        }

        /// <summary>Marks an object as an asset (a prefab): it is not part of the scene, and its clones are.</summary>
        public static T MakePrefab<T>(T root) where T : Object
        {
            GameObject go = root as GameObject ?? (root as Component).gameObject;
            go.isAsset = true;
            return root;
        }

        /// <summary>Lets the given seconds of game time pass in frames of at most frameTime seconds.</summary>
        public static void Run(float seconds, float frameTime = 1f / 30f)
        {
            while (seconds > 0.0001f)
            {
                float dt = Math.Min(frameTime, seconds);
                Step(dt);
                seconds -= dt;
            }
        }

        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Step(float dt = 1f / 30f)
        {
            FinishLoading();
            inFrame = true;
            Time.Advance(dt);
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (!b.started && b.isActiveAndEnabled && b.awoken && !b.destroyed)
                {
                    b.started = true;
                    CallMessage(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed) CallMessage(b, "Update", null);
            }
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                foreach (PendingInvoke due in b.invokes.Where(i => i.DueTime <= Time.time).ToList())
                {
                    if (b.destroyed) break;
                    if (!b.invokes.Remove(due)) continue;
                    CallMessage(b, due.MethodName, null);
                }
                // A coroutine advances only while its behaviour is active and enabled, so setting
                // enabled to false pauses it here; in Unity, disabling a MonoBehaviour leaves its
                // coroutines running, and only deactivating the GameObject stops them.
                if (!b.isActiveAndEnabled) continue;
                foreach (Coroutine routine in b.coroutines.ToList())
                {
                    routine.Step();
                    if (routine.IsDone) b.coroutines.Remove(routine);
                }
            }
            AfterUpdate?.Invoke(Time.deltaTime);
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed) CallMessage(b, "LateUpdate", null);
            }
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                // OnGUI is called once a frame here, with no GUI event, where Unity may call it
                // several times a frame, once for each event such as layout and repaint.
                if (b.started && b.isActiveAndEnabled && !b.destroyed) CallMessage(b, "OnGUI", null);
            }
            inFrame = false;
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
        }

        /// <summary>Every live component of type T in the scene, in creation order.</summary>
        public static IEnumerable<T> FindAll<T>()
        {
            return objects.Where(o => !o.destroyed && !o.isAsset).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            return objects.Where(o => !o.destroyed && !o.isAsset).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void FinishLoading()
        {
            if (!loading) return;
            loading = false;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && o.activeSelf).ToList())
            {
                Activate(go, true);
            }
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void ComponentAdded(Component component)
        {
            // From NewScene until the first Step, and inside Clone, a new component is neither
            // woken nor enabled on being added; FinishLoading or Clone's own Activate sends Awake
            // and OnEnable later, whereas Unity's AddComponent calls Awake at once.
            if (loading || !(component is MonoBehaviour b) || !b.gameObject.activeInHierarchy) return;
            Wake(b);
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                CallMessage(b, "Awake", null);
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) CallMessage(b, "OnEnable", null);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (loading || !(behaviour is MonoBehaviour b) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else if (b.awoken) CallMessage(b, "OnDisable", null);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
        {
            if (loading || go.isAsset) return;
            bool now = go.activeInHierarchy;
            if (now != wasActive) Activate(go, now);
        }

        /// <summary>Sends the enable or disable messages down a hierarchy whose active state changed.</summary>
        private static void Activate(GameObject go, bool active)
        {
            if (go.destroyed || go.isAsset) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (active) Wake(b);
                else if (b.awoken && b.enabled) CallMessage(b, "OnDisable", null);
            }
            if (!active)
            {
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>()) b.coroutines.Clear();
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) Activate(child.gameObject, active);
            }
        }

        /// <summary>Calls an engine message by name, found on the class or the nearest base that declares it.</summary>
        internal static void CallMessage(MonoBehaviour target, string methodName, object value)
        {
            if (target.destroyed) return;
            Type type = target.GetType();
            if (!messageCache.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == methodName && m.GetParameters().Length <= 1)
                        .OrderBy(m => m.GetParameters().Length)
                        .FirstOrDefault();
                }
                messageCache[(type, methodName)] = method;
            }
            if (method == null) return;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            object result;
            try
            {
                result = method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine) target.StartCoroutine(routine);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (inFrame) toDestroy.Add(obj);
            else DestroyNow(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                bool wasActive = go.activeInHierarchy;
                foreach (Component c in go.components.ToList()) DestroyComponent(c, wasActive);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component component && !(component is Transform))
            {
                DestroyComponent(component, component.gameObject.activeInHierarchy);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component component, bool wasActive)
        {
            if (component is MonoBehaviour b && b.awoken)
            {
                if (wasActive && b.enabled) CallMessage(b, "OnDisable", null);
                CallMessage(b, "OnDestroy", null);
                b.invokes.Clear();
                b.coroutines.Clear();
            }
            component.destroyed = true;
        }

        #region Instantiate

        /// <summary>Clones a GameObject (or a component's GameObject) with its children, pointing the clone's
        /// references to the original's own parts at the clone's matching parts.</summary>
        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                Serializer.CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return (T)(object)copy;
            }
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            clone.isAsset = false;
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component from) Serializer.CopyFields(from, pair.Value, map);
            }
            clone.transform.SetParent(parent, worldPositionStays);
            loading = wasLoading;
            if (!loading && clone.activeInHierarchy) Activate(clone, true);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            clone.activeSelfValue = source.activeSelfValue;
            map[source] = clone;
            if (source.transform is RectTransform) clone.AddComponent<RectTransform>();
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.parent = clone.transform;
            }
            return clone;
        }

        #endregion

        /// <summary>What Unity's serializer does for the game's objects: fills serializable fields and copies them.</summary>
        internal static class Serializer
        {
            private static bool IsSerialized(FieldInfo f)
            {
                if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
                return f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(EngineHost).Assembly;
            }

            private static IEnumerable<FieldInfo> Fields(Type type)
            {
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerialized(f)) yield return f;
                    }
                }
            }

            private static bool IsSerializableClass(Type type)
            {
                return type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                    && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null;
            }

            /// <summary>Gives every null serializable field (lists, arrays, strings, UnityEvents, [Serializable]
            /// classes) a value, as a new object gets from Unity's serializer.</summary>
            internal static void FillDefaults(object target, int depth = 0)
            {
                // Objects more than six levels below the first get none of their null fields
                // filled, a lower limit than the depth of ten at which Unity's serializer stops.
                if (depth > 6) return;
                foreach (FieldInfo f in Fields(target.GetType()))
                {
                    if (f.GetValue(target) != null) continue;
                    Type type = f.FieldType;
                    object value = null;
                    if (type == typeof(string)) value = "";
                    else if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(type);
                    else if (IsSerializableClass(type))
                    {
                        value = Activator.CreateInstance(type);
                        FillDefaults(value, depth + 1);
                    }
                    if (value != null) f.SetValue(target, value);
                }
            }

            internal static void CopyFields(object from, object to, Dictionary<object, object> map)
            {
                foreach (FieldInfo f in Fields(from.GetType()))
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }

            private static object CopyValue(object value, Dictionary<object, object> map)
            {
                if (value == null || value is string || value.GetType().IsValueType) return value;
                if (value is Delegate call)
                {
                    // a listener set on the original's own parts calls the clone's matching part
                    return call.Target != null && map.TryGetValue(call.Target, out object target)
                        ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call;
                }
                if (value is Object unityObject) return map.TryGetValue(unityObject, out object mapped) ? mapped : unityObject;
                if (value is Array array)
                {
                    Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return copy;
                }
                if (value is IList list && value.GetType().IsGenericType)
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map));
                    return copy;
                }
                if (IsSerializableClass(value.GetType()))
                {
                    object copy = Activator.CreateInstance(value.GetType());
                    CopyFields(value, copy, map);
                    return copy;
                }
                return value;
            }
        }
    }
}
