// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform, RectTransform). Not the engine: a plain stand-in holding only what the
// game's scripts and the start call, so that the scripts run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using Quaternion = System.Numerics.Quaternion;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object equals null and tests false.
        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Gone(o);
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        // Copies a GameObject with its children and components; references inside the original
        // point at their counterparts in the copy.
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here, since any other original reaches Copy as null
            // and fails. Unity, unlike this stub, also copies a component with its object.
            var copy = Copy(original as GameObject, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (var type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
            }
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, unlike Unity, which appends "(Clone)".
            var copy = new GameObject(original.name, original.transform.GetType()) { activeSelf = original.activeSelf, layer = original.layer };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                map[component] = copy.AddComponent(component.GetType());
            }
            foreach (var child in original.transform.children)
            {
                Copy(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy)) return copy;
            if (value is UnityEvent e)
            {
                var events = new UnityEvent();
                foreach (var call in e.calls)
                {
                    events.AddListener(call.Target is Object target && map.TryGetValue(target, out var to)
                        ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), to, call.Method) : call);
                }
                return events;
            }
            return value;
        }

        /// <summary>
        /// In this stub, the object is destroyed at once, unlike Unity, which delays destruction
        /// until after the current update loop.
        /// </summary>
        public static void Destroy(Object obj) => DestroyImmediate(obj);

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyImmediate(child.gameObject);
                foreach (var component in go.components) component.destroyed = true;
                go.transform.SetParent(null);
                GameObject.all.Remove(go);
            }
            obj.destroyed = true;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Component
        {
            return GameObject.all.Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        /// <summary>
        /// In this stub, only the flag is set; Unity also calls OnEnable or OnDisable on the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            PlayerLoop.components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        internal Quaternion rotation = Quaternion.Identity;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        Quaternion worldRotation => parent == null ? rotation : parent.worldRotation * rotation;
        public Vector3 position => parent == null ? localPosition : parent.position + Vector3.Rotate(localPosition, parent.worldRotation);
        public Vector3 eulerAngles
        {
            set => rotation = Quaternion.CreateFromYawPitchRoll(value.y * MathF.PI / 180, value.x * MathF.PI / 180, value.z * MathF.PI / 180);
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);
        /// <summary>
        /// worldPositionStays is ignored, and localPosition, scale and rotation are kept as they
        /// are. Unity, unlike this stub, by default recomputes them to keep the world position.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
    }

    public struct Rect
    {
        public float width, height;
    }
}
