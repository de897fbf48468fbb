// A plain stand-in for Unity's engine: objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal bool destroyed;

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.IsDestroyed(); }

        internal virtual bool IsDestroyed() { return destroyed; }

        /// <summary>
        /// Copies a GameObject (or a component's GameObject) with its children and components. Fields
        /// that point inside the original point inside the copy. The copy is active.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Unity's clone keeps the original's active state, so an inactive prefab gives an
            // inactive copy. This stub always activates the copy.
            copy.SetActive(true);
            foreach (Object clone in map.Values)
                if (clone is Component && !(clone is Transform))
                    for (Type t = clone.GetType(); t != typeof(Object); t = t.BaseType)
                        foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            field.SetValue(clone, Remap(field.GetValue(clone), map));
            return original is GameObject ? copy : map[original];
        }

        /// <summary>The components of that type on the active objects of the current scene.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.scene)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) found.Add(c);
            return found.ToArray();
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object && map.TryGetValue((Object)value, out mapped)) return mapped;
            var array = value as Object[];
            if (array == null) return value;
            var copy = (Object[])array.Clone();
            for (int i = 0; i < copy.Length; i++)
                if (copy[i] != null && map.TryGetValue(copy[i], out mapped)) copy[i] = mapped;
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component component in source.components)
            {
                if (component is Transform) continue;
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                var behaviour = clone as MonoBehaviour;
                if (behaviour != null) behaviour.awake = behaviour.started = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children.ToArray())
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>The objects of the current scene, in the order they were made.</summary>
        internal static List<GameObject> scene = new List<GameObject>();

        internal List<Component> components = new List<Component>();

        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            scene.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only the flag changes here. Unity also runs the behaviours' OnEnable or OnDisable, and
        /// Awake on first activation.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
        public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
                if (type.IsInstanceOfType(component)) return component;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>Calls the named method on each of this object's behaviours that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToArray())
                if (component is MonoBehaviour) Player.Call((MonoBehaviour)component, methodName, value);
        }

        /// <summary>The active object of the current scene with that name, or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in scene)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal override bool IsDestroyed() { return destroyed || gameObject == null || gameObject.destroyed; }

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Step();
            if (!coroutine.done) Player.coroutines.Add(coroutine);
            return coroutine;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Player.invokes.Add(new Player.Invoke { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object waitFor;
        float resumeAt;
        int steppedFrame;

        internal bool Ready()
        {
            if (waitFor is WaitForSeconds) return Time.time >= resumeAt;
            if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
            return Time.frameCount > steppedFrame;
        }

        internal void Step()
        {
            steppedFrame = Time.frameCount;
            if (!routine.MoveNext()) { done = true; return; }
            waitFor = routine.Current;
            if (waitFor is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)waitFor).seconds;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        Quaternion local = Quaternion.identity;

        public Quaternion localRotation { get { return local; } set { local = value.Normalized(); } }

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? local : parentTransform.rotation * local; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return local.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * point; }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public bool IsChildOf(Transform other) { return this == other || parentTransform != null && parentTransform.IsChildOf(other); }
    }
}
