// Stand-in for the Unity engine's objects: Object, GameObject, Component, Transform, MonoBehaviour and
// the plain asset and attribute types the scripts name. Not Unity's code; it does the same work for this game.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceID;
        static readonly Dictionary<int, Object> byInstanceID = new Dictionary<int, Object>();
        readonly int instanceID;
        string objectName;

        public Object()
        {
            instanceID = ++nextInstanceID;
            byInstanceID[instanceID] = this;
        }

        public virtual string name { get => objectName; set => objectName = value; }

        public int GetInstanceID() => instanceID;

        internal static Object FindByInstanceID(int id) => byInstanceID.GetValueOrDefault(id);

        /// <summary>A new session: its objects get IDs that no earlier session's objects had, as in Unity.</summary>
        internal static void ResetInstanceIDs()
        {
            nextInstanceID = new System.Random().Next(1, 1 << 20) * 1000;
            byInstanceID.Clear();
        }

        /// <summary>The first component of type T on an active object, in the order the scene was built.</summary>
        public static T FindObjectOfType<T>() where T : Object =>
            EngineHost.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineHost.Objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal IEnumerable<MonoBehaviour> Behaviours => components.OfType<MonoBehaviour>();

        /// <summary>Calls the named method on every script of this object, as Unity's messages do.</summary>
        public void SendMessage(string methodName)
        {
            foreach (var behaviour in Behaviours.ToList())
            {
                EngineHost.Send(behaviour, methodName);
            }
        }

        public static GameObject Find(string name) => EngineHost.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public static GameObject FindWithTag(string tag) => EngineHost.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the coroutine at once up to its first yield; the frames resume it after that.</summary>
        public void StartCoroutine(IEnumerator routine) => EngineHost.Resume(routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Nothing is drawn here: playing and stopping leave no trace, the glow size is kept.</summary>
    public class ParticleSystem : Component
    {
        public float startSize { get; set; }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    /// <summary>A blank placeholder: the game's art is not part of this build.</summary>
    public class Sprite : Object
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class HideInInspector : System.Attribute
    {
    }
}
