// A stand-in for the Unity engine (not Unity): objects, components and the transform tree, as the scripts use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name { get; set; }
        internal bool destroyed;

        public static void Destroy(Object obj) {
            // The object is marked destroyed at once, so it equals null from the next line on;
            // Unity waits until the end of the frame.
            obj?.Kill();
        }

        public static void DestroyImmediate(Object obj) {
            Destroy(obj);
        }

        // Copies a GameObject with its components and children; the copy joins the level.
        public static Object Instantiate(Object original) {
            // Only a GameObject can be copied here, and a component throws an
            // InvalidCastException; Unity copies the component's whole object and returns the
            // copied component.
            var copy = ((GameObject)original).Copy(null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        internal virtual void Kill() {
            destroyed = true;
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object {
        readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;

        public Transform transform { get; }

        // A new object joins the current level.
        public GameObject() {
            name = "GameObject";
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T();
            Add(component);
            return component;
        }

        void Add(Component component) {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            if (value != activeSelf) {
                // A line is printed when the state changes, which Unity does not do.
                System.Console.WriteLine(name + (value ? " shown" : " hidden"));
            }
            activeSelf = value;
        }

        internal override void Kill() {
            base.Kill();
            foreach (var child in transform.children.ToArray()) {
                child.gameObject.Kill();
            }
            foreach (var component in components) {
                component.destroyed = true;
                Engine.components.Remove(component);
            }
            transform.parent = null;
        }

        internal GameObject Copy(Transform parent) {
            var copy = new GameObject { name = name, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (var component in components.Skip(1)) {
                copy.Add(component.Clone());
            }
            foreach (var child in transform.children) {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        internal Component Clone() {
            // This is a shallow copy, so fields that point at objects inside the original still
            // point there in the copy; Unity redirects such references to the matching copies.
            var copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour script) {
                script.awoken = script.started = false;
                script.routine = null;
            }
            return copy;
        }
    }

    public class Behaviour : Component {
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;
        internal IEnumerator routine;
    }

    public class Transform : Component {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.Euler(Vector3.zero);
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        // A child moves with its parent; parents are not turned or scaled here.
        public Vector3 position {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public Quaternion rotation {
            get => localRotation;
            set => localRotation = value;
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform GetChild(int index) => children[index];
    }
}
