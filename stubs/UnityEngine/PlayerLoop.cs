// Stand-in for the Unity engine (not the engine): MonoBehaviour and the player loop that the host
// drives. As Unity does it: Awake when a component is added to an active scene object (or it is
// first activated), Start before its first Update, then every frame Update, coroutines, LateUpdate
// and the frame's pending Destroys. An exception in one of them is logged, and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's MonoBehaviour and player loop: RunFrame calls Start, Update, coroutine
    /// steps and LateUpdate by reflection on a snapshot of the woken behaviours, then destroys the
    /// objects queued that frame.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        internal List<(IEnumerator routine, int frame)> coroutines = new List<(IEnumerator, int)>();

        /// <summary>Runs the routine up to its first yield; each yield waits a frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, PlayerLoop.frameCount));
        }
    }

    public static class PlayerLoop
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        public static int frameCount;

        public static void RunFrame()
        {
            frameCount++;
            Input.BeginFrame();
            List<MonoBehaviour> live = behaviours.ToList();
            foreach (MonoBehaviour behaviour in live.Where(x => !x.started && Running(x)))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in live.Where(x => x.started))
            {
                if (Running(behaviour))
                    Call(behaviour, "Update");
            }
            foreach (MonoBehaviour behaviour in live)
            {
                foreach (var coroutine in behaviour.coroutines.ToList())
                {
                    // A coroutine on an inactive object is only skipped here and resumes once the
                    // object is active again, whereas Unity stops its coroutines when the object
                    // is deactivated.
                    if (coroutine.frame == frameCount || !behaviour.gameObject.activeInHierarchy)
                        continue;
                    try
                    {
                        // Every yielded value, such as a WaitForSeconds, waits exactly one frame
                        // here, unlike Unity, which honours the yield instruction.
                        if (!coroutine.routine.MoveNext())
                            behaviour.coroutines.Remove(coroutine);
                    }
                    catch (Exception e)
                    {
                        behaviour.coroutines.Remove(coroutine);
                        Debug.LogError(e);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in live.Where(x => x.started))
            {
                if (Running(behaviour))
                    Call(behaviour, "LateUpdate");
            }
            FlushDestroys();
        }

        /// <summary>Destroys every object, prefabs included, so that a new scene can be built.</summary>
        public static void Reset()
        {
            destroyQueue.AddRange(GameObject.all.Where(x => x.transform.parent == null));
            FlushDestroys();
            Input.held.Clear();
            Input.BeginFrame();
        }

        static void FlushDestroys()
        {
            foreach (GameObject obj in destroyQueue.ToList())
            {
                Forget(obj);
                obj.transform.SetParent(null);
            }
            destroyQueue.Clear();
        }

        static void Forget(GameObject obj)
        {
            GameObject.all.Remove(obj);
            obj.destroyed = true;
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().Where(x => x.awake))
            {
                behaviours.Remove(behaviour);
                // Unlike Unity, no OnDisable is called before OnDestroy.
                Call(behaviour, "OnDestroy");
            }
            foreach (Transform child in obj.transform.children)
                Forget(child.gameObject);
        }

        static bool Running(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy && behaviour.gameObject.inScene;

        static void Call(MonoBehaviour behaviour, string method)
        {
            try
            {
                // A Start written as an IEnumerator gives an iterator that is dropped here, so its
                // body never runs, whereas Unity runs such a Start as a coroutine.
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>Awake for the components of an object that is active in the scene, and its children.</summary>
        internal static void Wake(GameObject obj)
        {
            if (!obj.activeInHierarchy || !obj.inScene)
                return;
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().Where(x => !x.awake).ToList())
            {
                behaviour.awake = true;
                behaviours.Add(behaviour);
                Call(behaviour, "Awake");
            }
            foreach (Transform child in obj.transform.children.ToList())
                Wake(child.gameObject);
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Fields))
                    yield return field;
            }
        }

        /// <summary>
        /// As Unity's serializer does: public and [SerializeField] fields of list, array and
        /// [Serializable] class types get an empty instance when null.
        /// </summary>
        internal static void FillSerializedDefaults(Component component)
        {
            foreach (FieldInfo field in AllFields(component.GetType()))
            {
                Type type = field.FieldType;
                if (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.GetValue(component) != null)
                    continue;
                if (type.IsArray)
                    field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                else if ((type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    || (type.IsClass && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false)
                        && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null))
                    field.SetValue(component, Activator.CreateInstance(type));
            }
        }

        /// <summary>Points the references of a copied component (fields, arrays, lists, event listeners) at the copies.</summary>
        internal static void Remap(Component component, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in AllFields(component.GetType()))
            {
                object value = field.GetValue(component);
                Type type = field.FieldType;
                Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
                if (value is Object original && map.TryGetValue(original, out object copy))
                    field.SetValue(component, copy);
                else if (value is UnityEventBase unityEvent)
                    field.SetValue(component, unityEvent.Copy(map));
                else if (value is IList list && element != null && typeof(Object).IsAssignableFrom(element))
                {
                    IList mapped = type.IsArray ? Array.CreateInstance(element, list.Count) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < list.Count; i++)
                    {
                        object item = list[i] != null && map.TryGetValue(list[i], out object itemCopy) ? itemCopy : list[i];
                        if (type.IsArray)
                            mapped[i] = item;
                        else
                            mapped.Add(item);
                    }
                    field.SetValue(component, mapped);
                }
            }
        }
    }
}
