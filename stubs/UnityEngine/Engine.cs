// Stand-in for Unity's engine: the frame loop, messages, coroutines, Instantiate's copy and destroys.
// Engine is the host's side of it (the part that Unity's player does): frames, prefabs, resources, reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>(), started = new HashSet<Behaviour>();
        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Un prefab queda fuera de la escena: no ejecuta nada y ningún Find lo ve.</summary>
        public static GameObject Prefab(GameObject root) { root.prefab = true; return root; }

        /// <summary>Registra un prefab para Resources.Load con su nombre.</summary>
        public static void Resource(GameObject prefab) { resources[prefab.name] = prefab; }

        public static void Reset()
        {
            objects.Clear(); coroutines.Clear(); pendingDestroys.Clear(); resources.Clear();
            awoken.Clear(); started.Clear();
            Time.frameCount = 0;
            Input.Hold(new string[0]);
            Input.Hold(new string[0]);
            Physics.touching.Clear();
            NetworkServer.Reset();
        }

        /// <summary>Un frame fijo de 1/60 s con estas teclas o botones pulsados.</summary>
        public static void Frame(params string[] held)
        {
            Input.Hold(held);
            Time.frameCount++;
            foreach (Behaviour b in Live())
                if (!started.Contains(b)) { started.Add(b); Send(b, "Start"); }
            // Unity runs FixedUpdate on its own fixed timestep, which can be zero or several times
            // per rendered frame; this stub runs it exactly once per Frame call, after Start and
            // before the physics step and Update.
            foreach (Behaviour b in Live().Where(started.Contains)) Send(b, "FixedUpdate");
            Physics.Step();
            foreach (Behaviour b in Live().Where(started.Contains)) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (Time.time >= c.resumeAt - 1e-4f && coroutines.Contains(c)) Resume(c);
            foreach (NetworkBehaviour b in Live().OfType<NetworkBehaviour>()) b.CheckSyncVars();
            GUI.drawn.Clear();
            foreach (Behaviour b in Live().Where(started.Contains)) Send(b, "OnGUI");
            foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
                if (d.Value <= Time.time + 1e-4f) { pendingDestroys.Remove(d); DestroyNow(d.Key); }
        }

        // Los componentes T de los objetos activos de la escena.
        internal static List<T> InScene<T>()
        {
            return objects.Where(g => g.InScene && g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();
        }

        static List<Behaviour> Live() { return InScene<Behaviour>().Where(b => b.enabled && awoken.Contains(b)).ToList(); }

        internal static void Send(Component target, string message, params object[] args)
        {
            string key = target.GetType().FullName + "." + message;
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    method = t.GetMethods(AllInstance).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            if (method == null || target.destroyed) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        internal static void Added(Component c)
        {
            if (c is Behaviour b && b.gameObject.InScene && b.gameObject.activeInHierarchy) Awaken(b);
        }

        static void Awaken(Behaviour b)
        {
            awoken.Add(b);
            Send(b, "Awake");
            if (b.enabled) Send(b, "OnEnable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (awoken.Contains(b) && b.gameObject.InScene && b.gameObject.activeInHierarchy) Send(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void ActiveChanged(GameObject g, bool active)
        {
            if (!g.InScene) return;
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
            {
                if (active && !awoken.Contains(b)) Awaken(b);
                else if (awoken.Contains(b) && b.enabled) Send(b, active ? "OnEnable" : "OnDisable");
            }
            if (!active) coroutines.RemoveAll(c => c.owner.gameObject == g);
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(c => c.owner == owner); }

        static void Resume(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.Log(e); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = Time.time + (wait != null ? wait.seconds : Time.deltaTime / 2);
        }

        internal static void DestroyLater(Object obj, float at) { pendingDestroys.Add(new KeyValuePair<Object, float>(obj, at)); }

        /// <summary>
        /// Only OnDisable is sent here. Unity also sends OnDestroy to the scripts it destroys, but
        /// this stub sends no OnDestroy message, so cleanup written in OnDestroy never runs.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy && g.InScene) ActiveChanged(g, false);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                MarkDestroyed(g);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy && awoken.Contains(b)) Send(b, "OnDisable");
                coroutines.RemoveAll(r => r.owner == c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static void MarkDestroyed(GameObject g)
        {
            foreach (Transform child in g.transform.children) MarkDestroyed(child.gameObject);
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
            objects.Remove(g);
        }

        // Instantiate como el serializador de Unity: toda la jerarquía, campos públicos y [SerializeField];
        // las referencias dentro de la jerarquía apuntan a su copia.
        internal static Object Copy(Object original, Action<Transform> place)
        {
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Clone(source, map, null);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            clone.name = source.name + "(Clone)";
            if (place != null) place(clone.transform);
            clone.prefab = false;
            if (clone.activeSelf) ActiveChanged(clone, true);
            return clone;
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, prefab = parent == null };
            g.SetActiveSilently(source.activeSelf);
            if (parent != null) { g.transform.parent = parent; parent.children.Add(g.transform); }
            map[source] = g;
            foreach (Component c in source.components.Where(c => !c.destroyed))
                map[c] = c is Transform && !(c is RectTransform) ? g.transform : g.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children) Clone(child.gameObject, map, g.transform);
            return g;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllInstance))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        && Serializable(f.FieldType))
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // This differs from Unity's serializer in two ways. Any struct counts here, while
            // Unity needs [Serializable] on a custom struct. Delegate fields are also copied, and
            // rebound to the clone when their target lies inside the hierarchy, while Unity does
            // not serialize plain C# delegates, so its Instantiate does not copy them.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)
                || t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array a:
                    Array newArray = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) newArray.SetValue(CopyValue(a.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
                case Delegate d:
                    return d.Target is Object target && map.TryGetValue(target, out Object newTarget)
                        ? Delegate.CreateDelegate(d.GetType(), newTarget, d.Method) : d;
                case string _: return value;
            }
            if (value.GetType().IsValueType) return value;
            object instance = Activator.CreateInstance(value.GetType());
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
