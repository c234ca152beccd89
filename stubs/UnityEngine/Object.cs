// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, ScriptableObject). Unity is not rebuilt: this holds only what the scripts and the host call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object tests false, as in Unity.
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, null, copies);
            // Fields that point into the original hierarchy are repointed at the clone's counterparts.
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (var type = component.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object target && copies.TryGetValue(target, out Object copy))
                        {
                            field.SetValue(component, copy);
                        }
                    }
                }
            }
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Wake(clone);
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var clone = new GameObject(original.name) { tag = original.tag };
            clone.activeSelf = original.activeSelf;
            clone.transform.parent = parent;
            parent?.children.Add(clone.transform);
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            copies[original] = clone;
            copies[original.transform] = clone.transform;
            foreach (Component component in original.components.Skip(1))
            {
                // Each component is copied field by field, including fields Unity would not
                // serialize, and its arrays and lists are shared with the original. Unity copies
                // only serialized fields and gives the clone its own arrays.
                var copy = (Component)component.MemberwiseClone();
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                }
                clone.components.Add(copy);
                copies[component] = copy;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, clone.transform, copies);
            }
            return clone;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Engine.doomed.Add((obj, Engine.time + t));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }
        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity, which sends them when the
            // active state changes.
            activeSelf = value;
            Engine.Wake(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            return Engine.Live().FirstOrDefault(g => g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, next = Engine.time + time, rate = repeatRate });
        }
    }

    public class ScriptableObject : Object
    {
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; internal set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // For the host: keeps the world position and rotation, as Unity's SetParent does.
        public void SetParent(Transform newParent)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = oldPosition;
            rotation = oldRotation;
        }
    }
}
