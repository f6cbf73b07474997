// A plain stand-in for the Unity engine: objects, components, copies and destroys.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool Alive => true;

        public static implicit operator bool(Object o)
        {
            return (object)o != null && o.Alive;
        }

        public static bool operator ==(Object a, Object b)
        {
            return (bool)a == (bool)b && (!a || ReferenceEquals(a, b));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, parent, map);
            foreach (var component in map.Values.OfType<Component>())
            {
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out var mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            copy.layer = original.layer;
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.SetParent(parent);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original._components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and shares lists and arrays with the original. Unity's Instantiate copies only
                // serialized fields and gives the copy its own lists and arrays.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.Copied();
                copy._components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in original.transform._children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Only GameObjects can be destroyed here: passing a component throws
            // InvalidCastException, whereas Unity removes that component.
            Engine.Destroy((GameObject)obj, t);
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _destroyed;
        public int layer;
        public bool isPrefab;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => !_destroyed && activeSelf
            && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);

        internal override bool Alive => !_destroyed;

        public void SetActive(bool value)
        {
            // Only sets the flag, while Unity also calls OnEnable or OnDisable on the object's
            // scripts when the state changes.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Only creates and attaches the component, while Unity also runs its Awake and
            // OnEnable at once when the object is active.
            var component = new T();
            component.gameObject = this;
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            // Searches inactive children too, whereas Unity's GetComponentInChildren skips
            // inactive objects unless includeInactive is set.
            var found = GetComponent<T>();
            foreach (var child in transform._children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool Alive => gameObject.Alive;

        internal virtual void Copied()
        {
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _started;

        internal override void Copied()
        {
            _started = false;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(this, routine);
        }
    }

    public class Transform : Component
    {
        Vector3 _position;
        Quaternion _rotation = Quaternion.identity;
        internal readonly List<Transform> _children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get { return _position; }
            set
            {
                var delta = value - _position;
                _position = value;
                foreach (var child in _children)
                {
                    child.position += delta;
                }
            }
        }

        public Quaternion rotation
        {
            get { return _rotation; }
            set { Turn(value * Quaternion.Inverse(_rotation), _position); }
        }

        public Vector3 right => _rotation * Vector3.right;

        public Vector3 up => _rotation * Vector3.up;

        void Turn(Quaternion turn, Vector3 pivot)
        {
            _position = pivot + turn * (_position - pivot);
            _rotation = turn * _rotation;
            foreach (var child in _children)
            {
                child.Turn(turn, pivot);
            }
        }

        public void SetParent(Transform newParent)
        {
            parent?._children.Remove(this);
            parent = newParent;
            newParent?._children.Add(this);
        }
    }
}
