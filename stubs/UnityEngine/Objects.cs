/*
 * Stand-in for the Unity engine, which can't be had here: objects, components and the frame loop,
 * holding only what the game's scripts call. Engine is the stand-in's own entry for the host.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other == null ? destroyed : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Only a GameObject can be copied: any other Object fails the cast, while Unity also takes
        /// a component and returns it on a copy of its object. Awake goes to every behaviour of the
        /// copy and its children, inactive ones too, where Unity waits until they are active.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject copy = Clone((GameObject)original, null);
            copy.name = original.name + "(Clone)";
            foreach (MonoBehaviour behaviour in copy.Behaviours(true))
            {
                Engine.Send(behaviour, "Awake");
            }
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        private static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.activeSelf = original.activeSelf;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component component in original.components)
            {
                // MemberwiseClone is shallow, so a field that points at the original or one of its
                // children still points there in the copy. Unity points such fields at the
                // matching part of the copy.
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Marks the object for destruction at the end of the frame, as Unity does.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.Doomed.Add(obj);
            }
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// The transform is not held in components, so GetComponent&lt;Transform&gt;() gives null
        /// in this stub, where Unity returns the transform.
        /// </summary>
        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        internal IEnumerable<MonoBehaviour> Behaviours(bool children)
        {
            IEnumerable<MonoBehaviour> own = components.OfType<MonoBehaviour>();
            return children ? own.Concat(transform.children.SelectMany(c => c.gameObject.Behaviours(true))) : own;
        }

        /// <summary>
        /// No OnDestroy is sent to the object's behaviours, unlike Unity.
        /// </summary>
        internal override void Kill()
        {
            base.Kill();
            transform.destroyed = true;
            components.ToList().ForEach(c => c.Kill());
            transform.children.ToList().ForEach(c => c.gameObject.Kill());
            transform.SetParent(null);
            Engine.Objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }

        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.Invokes.Add((this, methodName, Time.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.Invokes.RemoveAll(i => i.Behaviour == this && i.Method == methodName);
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                SetParent(value);
                position = world;
            }
        }

        internal void SetParent(Transform value)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (value != null)
            {
                value.children.Add(this);
            }
        }

        internal Vector2 lossyScale
        {
            get { return parent == null ? (Vector2)localScale : Vector2.Scale(parent.lossyScale, localScale); }
        }

        /// <summary>
        /// World position: it follows the parent's position and scale; rotation is left out.
        /// </summary>
        public Vector3 position
        {
            get
            {
                if (parent == null)
                {
                    return localPosition;
                }
                Vector2 scale = parent.lossyScale;
                Vector3 world = parent.position;
                return new Vector3(world.x + localPosition.x * scale.x, world.y + localPosition.y * scale.y, world.z + localPosition.z);
            }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector2 scale = parent.lossyScale;
                Vector3 world = parent.position;
                localPosition = new Vector3((value.x - world.x) / scale.x, (value.y - world.y) / scale.y, value.z - world.z);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }

        /// <summary>
        /// Adds the translation in world space. Unity's Translate with no space given moves along
        /// the object's own axes, so a rotated object moves differently there.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position += translation;
        }
    }

    /// <summary>
    /// The stand-in's frame loop and scene, called by the host; Unity's player does this part.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Object> Doomed = new List<Object>();
        internal static readonly List<(MonoBehaviour Behaviour, string Method, float Time)> Invokes = new List<(MonoBehaviour, string, float)>();
        private static int frame;

        /// <summary>
        /// Destroys every scene object at once, as a scene change does, and starts the clock again.
        /// </summary>
        public static void Clear()
        {
            Objects.ToList().ForEach(o => o.Kill());
            Doomed.Clear();
            Invokes.Clear();
            Physics2D.Contacts.Clear();
            Input.Held.Clear();
            frame = 0;
            Time.time = 0;
        }

        /// <summary>
        /// Removes a prefab and its children from the scene: Resources keeps it for Instantiate.
        /// </summary>
        internal static void Remove(GameObject prefab)
        {
            Objects.Remove(prefab);
            prefab.transform.children.ForEach(c => Remove(c.gameObject));
        }

        public static void Frame()
        {
            frame++;
            Time.time = frame * Time.deltaTime;
            foreach (MonoBehaviour behaviour in Active().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // FixedUpdate and the physics step run exactly once per frame here, while Unity runs
            // them on their own fixed clock, zero or more times per frame.
            Call("FixedUpdate");
            Physics2D.Step();
            Call("Update");
            foreach (var due in Invokes.Where(i => i.Time <= Time.time).ToList())
            {
                Invokes.Remove(due);
                if (due.Behaviour != null)
                {
                    Send(due.Behaviour, due.Method);
                }
            }
            Call("LateUpdate");
            Doomed.ToList().ForEach(o => o.Kill());
            Doomed.Clear();
            Input.EndFrame();
        }

        private static List<MonoBehaviour> Active()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Behaviours(false)).ToList();
        }

        private static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in Active().Where(b => b.started))
            {
                if (behaviour != null && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                // An exception from a script leaves the frame at once. Unity logs it and goes on
                // calling the other scripts.
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }
}
