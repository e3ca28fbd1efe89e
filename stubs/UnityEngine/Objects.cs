// Stand-in for the game engine's object model (no engine runs here): Object, GameObject, Component,
// Transform, Behaviour and MonoBehaviour, with only the members the game calls plus the host API
// (a GameObject constructor, AddComponent, name, parent, active) that builds a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>Host API: the object's name, which Transform.Find and GameObject.Find look for.</summary>
        public string name = string.Empty;
        internal bool destroyed;

        public static implicit operator bool(Object obj) { return !IsNull(obj); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Only the short type name follows the object name here, as "Player (GameObject)". Unity's
        /// Object.ToString gives the namespace-qualified name, as "Player
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        private static bool IsNull(Object obj) { return ReferenceEquals(obj, null) || obj.destroyed; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>Removes the object at the end of the frame, or once the delay has passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // A child object, or a component on one, marks its whole root hierarchy to survive a
            // scene load. Unity applies DontDestroyOnLoad only to root objects and warns when it
            // is given anything else.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>Copies the object's hierarchy with its components; the copy is returned as the same kind of object.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneHierarchy(null, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Value is Component component) Engine.RemapFields(component, map);
            copy.WakeHierarchy();
            return map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool prefab;
        internal bool keepOnLoad;
        private string tagName = "Untagged";

        /// <summary>Host API: the object's layer, which raycast masks test.</summary>
        public int layer;

        /// <summary>Host API: a new object in the scene, or a prefab that only Instantiate copies.</summary>
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            this.prefab = prefab;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public string tag
        {
            get { return tagName; }
            // Any string is accepted as a tag here. Unity throws when the tag is not defined in
            // the project's tag list.
            set { tagName = value; }
        }

        /// <summary>The object's own active flag; setting it true wakes scripts not yet awake.</summary>
        public bool active
        {
            get { return activeSelf; }
            set
            {
                activeSelf = value;
                if (value) WakeHierarchy();
            }
        }

        /// <summary>True when this object and its parents are active and it is in the scene, not a prefab.</summary>
        internal bool inScene
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelf || t.gameObject.prefab) return false;
                return true;
            }
        }

        /// <summary>Host API: adds a component; a script on an object in the scene gets Awake then Main.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            if (inScene) Engine.Wake(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public static GameObject Find(string name)
        {
            // The name is matched against object names whole, so "Parent/Child" finds nothing
            // unless an object is named exactly that. Unity's GameObject.Find treats a '/' in the
            // name as a path through the hierarchy.
            return Engine.objects.FirstOrDefault(o => o.inScene && o.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that no object carries gives null here, even when that tag is defined nowhere.
            // Unity throws for a tag that is not defined and returns null only for a defined tag
            // that no active object uses.
            return Engine.objects.FirstOrDefault(o => o.inScene && o.tag == tag);
        }

        internal void WakeHierarchy()
        {
            if (!inScene) return;
            foreach (Component component in components.ToArray()) Engine.Wake(component);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.WakeHierarchy();
        }

        internal GameObject CloneHierarchy(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name) { layer = layer, tagName = tagName, activeSelf = activeSelf };
            map[this] = copy;
            Transform t = transform, ct = copy.transform;
            ct.localPosition = t.localPosition;
            ct.localRotation = t.localRotation;
            ct.localScale = t.localScale;
            map[t] = ct;
            if (parent != null) ct.SetParentLocal(parent);
            foreach (Component component in components.Skip(1))
            {
                if (component.destroyed) continue;
                Component clone = Engine.CloneComponent(component);
                clone.gameObject = copy;
                clone.name = name;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in t.children) child.gameObject.CloneHierarchy(ct, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        /// <summary>A copy of an engine part for Instantiate.</summary>
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }

        public bool CompareTag(string tag) { return gameObject.tag == tag; }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        /// <summary>Components of the type on this object and its active children.</summary>
        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> found = new List<Component>();
            Collect(transform, type, found);
            return found.ToArray();
        }

        private static void Collect(Transform t, Type type, List<Component> found)
        {
            if (!t.gameObject.activeSelf) return;
            found.AddRange(t.gameObject.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            foreach (Transform child in t.children) Collect(child, type, found);
        }

        /// <summary>Calls the method on every script of this object that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in gameObject.components.ToArray())
                if (component is MonoBehaviour) Engine.Call(component, methodName, value);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        /// <summary>Host API: position, rotation and scale relative to the parent.</summary>
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>The parent; the host sets it to build a hierarchy (the world position is kept).</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParentLocal(value);
                position = p;
                rotation = r;
            }
        }

        internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        internal void SetParentLocal(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        internal Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPosition;
                return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                Vector3 s = parentTransform.lossyScale;
                localPosition = new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
            }
        }

        private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        public void Translate(Vector3 translation) { position = position + rotation * translation; }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray()) child.parent = null;
        }

        /// <summary>The child with that name, or a path of names split by '/'.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                current = current.children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;

        public virtual void Awake() { }
        public virtual void Main() { }
        public virtual void Start() { }
        public virtual void Update() { }
        public virtual void LateUpdate() { }
        public virtual void OnGUI() { }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = methodName, due = Time.time + time });
        }

        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitingFor;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is discarded in this stub. Unity keeps it to list the script under that
        /// path in the editor's Add Component menu.
        /// </summary>
        public AddComponentMenu(string menuName) { }
    }
}
