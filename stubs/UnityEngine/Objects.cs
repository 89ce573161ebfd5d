// Stand-in for the Unity engine (not the engine): objects, components and transforms, with the
// members the game's scripts call. Every GameObject's transform is a RectTransform. A root marked
// isPrefab is kept out of the scene: no lifecycle, not found by Find.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies the whole hierarchy, names the copy "name(Clone)", points every reference into the
        /// original hierarchy at its copy, then wakes the copy as a scene root.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (object component in map.Values)
            {
                if (component is Component c && !(c is Transform))
                    PlayerLoop.Remap(c, map);
            }
            PlayerLoop.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            ((RectTransform)copy.transform).anchoredPosition3D = ((RectTransform)original.transform).anchoredPosition3D;
            if (parent != null)
                parent.Attach(copy.transform);
            foreach (Component component in original.components.Where(x => !(x is Transform)))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awake = behaviour.started = false;
                    behaviour.coroutines = new List<(IEnumerator, int)>();
                }
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Destroys the object and its children at the end of the frame, then calls OnDestroy.</summary>
        public static void Destroy(GameObject obj)
        {
            // Only a GameObject can be queued here, whereas Unity's Destroy also takes a single
            // component or an asset.
            PlayerLoop.destroyQueue.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        /// <summary>Set by the host on a prefab's root.</summary>
        public bool isPrefab;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool destroyed;
        internal bool inScene => !destroyed && !transform.root.gameObject.isPrefab;

        public void SetActive(bool value)
        {
            activeSelf = value;
            PlayerLoop.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Depth first over this object and its children, active ones only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default;
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null)
                    break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            PlayerLoop.FillSerializedDefaults(component);
            components.Add(component);
            PlayerLoop.Wake(this);
            return component;
        }

        /// <summary>
        /// Matches the whole name only, whereas Unity also reads a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(x => x.name == name && x.activeInHierarchy && x.inScene);

        /// <summary>
        /// A tag no object carries gives an empty array in this stub, unlike Unity, which throws
        /// when the tag is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(x => x.tag == tag && x.activeInHierarchy && x.inScene).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = null;
            newParent?.Attach(this);
            PlayerLoop.Wake(gameObject);
        }

        internal void Attach(Transform child)
        {
            children.Add(child);
            child.parent = this;
        }

        public void SetAsFirstSibling()
        {
            // On a root object the parent is null, so this throws here, while Unity reorders the
            // scene's root objects.
            parent.children.Remove(this);
            parent.children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        /// <summary>The stand-in has no rotation, so both spaces move the same way.</summary>
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + translation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
    }
}
