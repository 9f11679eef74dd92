// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class GameObject : Object {
        internal readonly List<Component> components = new();
        internal bool active = true, kept;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) {
            this.name = name;
            Scene.objects.Add(this);
            transform = (Transform)Attach(new Transform());
        }

        public void SetActive(bool value) {
            active = value;
            if (value) Scene.WakePending();
            else Scene.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
            Scene.components.Add(c);
            if (c is MonoBehaviour b && !Scene.building && activeInHierarchy) Scene.Wake(b);
            return c;
        }

        internal void Kill() {
            destroyed = true;
            foreach (var t in transform.children.ToArray()) t.gameObject.Kill();
            foreach (var c in components.ToArray()) c.Kill();
            transform.parent?.children.Remove(transform);
            Scene.objects.Remove(this);
        }

        public T GetComponent<T>() {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>() {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() {
            var list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        void Collect<T>(List<T> list) {
            if (!activeInHierarchy) return;
            foreach (var c in components) if (c is T t) list.Add(t);
            foreach (var child in transform.children) child.gameObject.Collect(list);
        }

        public void SendMessage(string methodName) => Scene.Send(this, methodName, false, null);
        public void SendMessage(string methodName, object value) => Scene.Send(this, methodName, true, value);

        public static GameObject Find(string name) => Scene.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Scene.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);

        internal Component Copy() => (Component)MemberwiseClone();
        internal void Kill() {
            destroyed = true;
            Scene.components.Remove(this);
            Scene.coroutines.RemoveAll(c => ReferenceEquals(c.owner, this));
        }
    }

    public class Behaviour : Component {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;
        public bool useGUILayout { get; set; } = true;
        public Coroutine StartCoroutine(string methodName) => Scene.StartCoroutine(this, methodName, false, null);
        public Coroutine StartCoroutine(string methodName, object value) => Scene.StartCoroutine(this, methodName, true, value);
        public void StopCoroutine(string methodName) =>
            Scene.coroutines.RemoveAll(c => ReferenceEquals(c.owner, this) && c.name == methodName);
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal int frame;
        internal double due;
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable {
        internal readonly List<Transform> children = new();
        Transform _parent;
        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 position {
            // Position is the parent's position plus localPosition, with no parent rotation or
            // scale applied as in Unity; rotation is only stored and moves no child.
            get => _parent is null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent is null ? value : value - _parent.position;
        }
        public Transform parent {
            get => _parent;
            set {
                var p = position;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = p;
            }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
