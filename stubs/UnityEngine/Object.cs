// Stand-in for the Unity engine: the object model (Object, GameObject, components, Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public Object() => Host.all.Add(this);

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => Alive(a) ? Alive(b) && ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public static void Destroy(Object o)
        {
            if (Alive(o)) Host.doomed.Add(o);
        }

        public static void DontDestroyOnLoad(Object o) => Host.Root(o).kept = true;

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Clone(original, parent);

        public static T FindObjectOfType<T>() => Host.LiveComponents().OfType<T>().FirstOrDefault();

        public static Object FindFirstObjectByType(Type type) => Host.LiveComponents().FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// This gives only the name. Unity's Object.ToString adds the type in parentheses after the
        /// name.
        /// </summary>
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value) Host.AwakeAll();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => Host.Tree(this).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// This stub accepts any tag string and only compares it. Unity throws a UnityException for
        /// a tag that is not defined in the tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        /// <summary>
        /// This gives only the type name, not Unity's "name (type)" form.
        /// </summary>
        public override string ToString() => GetType().Name;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine);

        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Host.Send(this, methodName);
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                // The local position is kept, so the world position moves with the new parent. A
                // child at local (1,0,0) moved under a parent at (5,0,0) ends up at world (6,0,0).
                // Unity's parent setter keeps the world position instead.
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        // World position: the parent's plus the local one (parents neither rotate nor scale here).
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void LookAt(Transform target) => LookAt(target.position);

        public override string ToString() => $"at {position} facing {Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg:0}°";
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public override string ToString() => $"size {sizeDelta}";
    }
}
