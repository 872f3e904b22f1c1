// Stand-in for the Unity engine's player loop (not Unity API): the host side that the example and
// the tests drive. It resets the engine, registers scene builders and prefabs, and runs frames in
// Unity's order: Awake and Start of new behaviours, the physics step, Update, coroutines, destroys,
// then a pending scene load. The physics is plain: circles, triggers, and a bounce off a solid
// collider's surface, whose normal is the collider's local up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameSeconds = 0.02f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static string pendingScene;
        internal static double time;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        /// <summary>Empties the scene, prefabs, scene builders, prefs, time and screen.</summary>
        public static void Reset()
        {
            roots.Clear(); prefabs.Clear(); scenes.Clear(); destroyQueue.Clear(); coroutines.Clear(); contacts.Clear();
            PlayerPrefs.DeleteAll();
            pendingScene = null;
            time = 0; frame = 0; Time.timeScale = 1;
            Screen.width = 1080; Screen.height = 1920;
            Application.dataPath = Application.programFolder;
            anysdk.AnySDKUser.getInstance().setListener(null, null);
        }

        public static void Scene(string name, Action build) { scenes[name] = build; }

        /// <summary>Takes obj out of the scene as a prefab, which never runs; a path makes Resources.Load find it.</summary>
        public static GameObject Prefab(string path, GameObject obj)
        {
            roots.Remove(obj);
            obj.asset = true;
            if (path != null) prefabs[path] = obj;
            return obj;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Ceiling(seconds / FrameSeconds - 1e-6); i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            StartNew();
            Physics();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started && b.enabled).ToList())
                if (!Pending(behaviour.gameObject)) Call(behaviour, "Update", null);
            foreach (Coroutine routine in coroutines.ToList())
            {
                if (routine.owner.gameObject.destroyed) coroutines.Remove(routine);
                else if (routine.frame < frame && time + 1e-6 >= routine.until) Step(routine);
            }
            DestroyQueued();
            if (pendingScene != null) LoadScene();
        }

        /// <summary>The scene's top objects.</summary>
        public static IEnumerable<GameObject> Roots() { return roots.ToList(); }

        /// <summary>Objects active in the hierarchy, parents first.</summary>
        internal static IEnumerable<GameObject> Active()
        {
            return roots.ToList().SelectMany(Tree).Where(g => !g.destroyed);
        }

        static IEnumerable<GameObject> Tree(GameObject obj)
        {
            if (!obj.active) return Enumerable.Empty<GameObject>();
            return new[] { obj }.Concat(obj.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }

        static IEnumerable<MonoBehaviour> Behaviours() { return Active().SelectMany(g => g.GetComponents<MonoBehaviour>()); }

        static bool Pending(GameObject obj)
        {
            for (Transform t = obj.transform; t != null; t = t.parent)
                if (destroyQueue.Contains(t.gameObject)) return true;
            return false;
        }

        static void StartNew()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started && b.enabled).ToList()).Count > 0)
            {
                // Only enabled behaviours are woken here. Unity calls Awake on a disabled script
                // too, as long as its object is active, so a behaviour added disabled here gets no
                // Awake until it is enabled.
                foreach (MonoBehaviour behaviour in fresh.Where(b => !b.awoken))
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake", null);
                }
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
            }
        }

        /// <summary>Calls the named method, private or not, with the value when it takes one; false when there is none.</summary>
        internal static bool Call(MonoBehaviour behaviour, string name, object value)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null) return false;
            ParameterInfo[] parameters = method.GetParameters();
            try
            {
                object[] args = parameters.Length == 0 ? new object[0]
                    : new[] { value is IConvertible && !parameters[0].ParameterType.IsInstanceOfType(value) ? Convert.ChangeType(value, parameters[0].ParameterType) : value };
                method.Invoke(behaviour, args);
            }
            catch (Exception e)
            {
                LogException(e is TargetInvocationException ? e.InnerException : e);
            }
            return true;
        }

        /// <summary>As Unity does, a script's exception is logged and the frame goes on.</summary>
        static void LogException(Exception e)
        {
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        /// <summary>A contact message to both sides: a trigger's carries the other collider, a collision's a Collision2D.</summary>
        static void SendBoth(Collider2D own, Collider2D other, string message, bool trigger)
        {
            foreach (MonoBehaviour behaviour in own.GetComponents<MonoBehaviour>()) Call(behaviour, message, trigger ? (object)other : new Collision2D(other));
            foreach (MonoBehaviour behaviour in other.GetComponents<MonoBehaviour>()) Call(behaviour, message, trigger ? (object)own : new Collision2D(own));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            Step(coroutine);
            if (coroutine.routine != null) coroutines.Add(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            bool more = false;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            if (!more)
            {
                coroutine.routine = null;
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.frame = frame;
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.until = time + (wait == null ? 0 : wait.seconds);
        }

        static void Physics()
        {
            List<Collider2D> colliders = Active().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            foreach (Rigidbody2D body in Active().SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
            {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                Collider2D own = body.GetComponent<Collider2D>();
                if (own == null) continue;
                foreach (Collider2D other in colliders)
                {
                    if (other == own) continue;
                    Vector2 apart = other.transform.position - own.transform.position;
                    bool touching = apart.magnitude < own.radius + other.radius;
                    // Contacts are kept per ordered pair from the moving body's side. Two
                    // colliders that both have a Rigidbody2D therefore make two entries: each
                    // side's messages arrive twice per step and each body is bounced, where Unity
                    // sends one set per pair.
                    bool touched = contacts.TryGetValue((own, other), out bool trigger);
                    // Messages go only for a new contact, a solid pair that stays touching and an
                    // ended contact. A trigger pair that stays touching gets none, unlike Unity,
                    // which sends OnTriggerStay2D each step.
                    if (touching && !touched)
                    {
                        trigger = own.isTrigger || other.isTrigger;
                        contacts[(own, other)] = trigger;
                        if (trigger)
                        {
                            SendBoth(own, other, "OnTriggerEnter2D", true);
                            continue;
                        }
                        double r = other.transform.rotation.eulerAngles.z * Math.PI / 180;
                        Vector2 normal = new Vector2((float)-Math.Sin(r), (float)Math.Cos(r));
                        float along = body.velocity.x * normal.x + body.velocity.y * normal.y;
                        body.velocity = body.velocity - normal * (2 * along);
                        SendBoth(own, other, "OnCollisionEnter2D", false);
                    }
                    else if (touching && !trigger)
                    {
                        SendBoth(own, other, "OnCollisionStay2D", false);
                    }
                    else if (!touching && touched)
                    {
                        contacts.Remove((own, other));
                        bool exitTrigger = own.isTrigger || other.isTrigger;
                        SendBoth(own, other, exitTrigger ? "OnTriggerExit2D" : "OnCollisionExit2D", exitTrigger);
                    }
                }
            }
        }

        static void DestroyQueued()
        {
            foreach (GameObject gameObject in destroyQueue.ToList())
            {
                if (gameObject.transform.parent != null) gameObject.transform.parent.children.Remove(gameObject.transform);
                roots.Remove(gameObject);
                foreach (Transform t in Subtree(gameObject)) t.gameObject.destroyed = true;
            }
            destroyQueue.Clear();
            foreach (var key in contacts.Keys.Where(k => k.Item1.gameObject.destroyed || k.Item2.gameObject.destroyed).ToList())
                contacts.Remove(key);
        }

        static IEnumerable<Transform> Subtree(GameObject obj)
        {
            return new[] { obj.transform }.Concat(obj.transform.children.SelectMany(c => Subtree(c.gameObject)));
        }

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject root in roots.Where(r => !r.kept).ToList()) Object.Destroy(root);
            DestroyQueued();
            build();
            StartNew();
        }

        /// <summary>Copies the object with its children and components; references inside the copied tree point into the copy.</summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(original, null, map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component component && !(component is Transform)) CopyFields(component, (Component)pair.Value, map);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.transform.local = source.transform.local;
            copy.transform.angle = source.transform.angle;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                roots.Remove(copy);
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component added = (Component)Activator.CreateInstance(component.GetType());
                added.go = copy;
                copy.components.Add(added);
                map[component] = added;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>As Unity serializes: every engine field, and the game's public or [SerializeField] ones.</summary>
        static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Host).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || (!engine && !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)) continue;
                    object value = field.GetValue(source);
                    // A value from outside the copied tree is set by reference, so a list, an
                    // array or a plain serializable object held in a field is shared by the
                    // original and the copy. Unity's Instantiate gives the copy its own instance.
                    if (value != null && map.TryGetValue(value, out object mapped)) value = mapped;
                    field.SetValue(copy, value);
                }
            }
        }
    }
}
