// Stand-in for the Unity engine (UnityEngine): base Object with Unity null semantics, attributes, Debug.
using System;
using System.Linq;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        string _name;
        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Accepts only a GameObject and copies its own components but no children, unlike Unity,
        /// which also clones from a Component and copies the whole hierarchy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            if (original is not GameObject o) throw new ArgumentException("Only a GameObject can be instantiated here");
            var g = new GameObject(o.name + "(Clone)") { tag = o.tag, layer = o.layer };
            g.transform.position = position;
            g.transform.rotation = rotation;
            foreach (var c in o.components.ToArray()) {
                if (c is Transform) continue;
                var k = c.Copy();
                if (k is MonoBehaviour b) b.awoken = b.started = false;
                g.Attach(k);
            }
            return g;
        }

        /// <summary>
        /// A component is removed at once here, while Unity delays destruction until after the
        /// current Update loop.
        /// </summary>
        public static void Destroy(Object o) {
            if (!o) return;
            if (o is GameObject g) g.Kill();
            else if (o is Transform) Debug.LogError("Can't destroy a Transform; destroy its GameObject");
            else if (o is Component c) { c.gameObject.components.Remove(c); c.Kill(); }
            else o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o) {
            var t = (o as GameObject)?.transform ?? (o as Component)?.transform;
            if (t is null) return;
            while (t.parent is not null) t = t.parent;
            t.gameObject.kept = true;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) =>
            Scene.components.Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray<Object>();
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute {
        public RequireComponent(Type type) { }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
