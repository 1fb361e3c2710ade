// Stand-in for the Unity engine: objects, components, transforms and the frame loop that runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's side of the engine: the scene's objects, the scenes it can load, and one call per frame.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static bool quit;
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int sceneToLoad = -1;

        // Every scene object goes and the builder registered as that scene runs again.
        public static void Load(int index)
        {
            foreach (GameObject gameObject in objects.ToList())
            {
                Kill(gameObject);
            }
            Physics.contacts.Clear();
            scenes[index]();
        }

        // A prefab is kept for Instantiate only: no Start, Update or physics for it.
        public static GameObject Asset(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
            {
                Asset(child.gameObject);
            }
            return prefab;
        }

        /// <summary>
        /// Only Start and Update are sent, and physics moves once per frame after them; Unity also
        /// calls Awake, OnEnable, FixedUpdate and LateUpdate, and it runs physics on its own fixed
        /// step.
        /// </summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            Time.deltaTime = deltaTime;
            Input.NextFrame();
            // Counted each pass, so an object made by a Start also starts this frame.
            for (int i = 0; i < objects.Count; i++)
            {
                foreach (MonoBehaviour script in Scripts(objects[i]).Where(s => !s.started))
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            foreach (GameObject gameObject in objects.ToList())
            {
                foreach (MonoBehaviour script in Scripts(gameObject))
                {
                    if (script.started && script.enabled && gameObject.activeInHierarchy)
                    {
                        Send(script, "Update");
                    }
                }
            }
            Physics.Step();
            foreach (GameObject gameObject in doomed)
            {
                Kill(gameObject);
            }
            doomed.Clear();
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                Load(index);
            }
        }

        static List<MonoBehaviour> Scripts(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return new List<MonoBehaviour>();
            }
            return gameObject.components.OfType<MonoBehaviour>().Where(s => s.enabled).ToList();
        }

        // Calls a message method, public or not, as the engine does.
        internal static void Send(Component script, string message, params object[] args)
        {
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
        }

        static void Kill(GameObject gameObject)
        {
            gameObject.destroyed = gameObject.transform.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                Kill(child.gameObject);
            }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            if (a is null || a.destroyed)
            {
                return b is null || b.destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Field values are copied as they stand, so a copied script that pointed into the
        /// original's hierarchy still points there; Unity redirects such references to the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // The object goes at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only GameObjects are handled: a component passed here fails the cast, while Unity's
            // Destroy also removes a single component.
            Engine.doomed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, as Unity would send.
            activeSelf = value;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// The transform is not in the components list, so GetComponent&lt;Transform&gt;() gives
        /// null here, while Unity returns the transform.
        /// </summary>
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        // Copies the object with its components, their field values and its children.
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                Component clone = (Component)component.Clone();
                clone.gameObject = copy;
                clone.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        internal object Clone() => MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Positions here ignore every parent's scale, unlike Unity, where a parent's scale
            // stretches its children's offsets.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public Vector3 forward => rotation * Vector3.forward;

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = (worldPosition - position).normalized;
            rotation = Quaternion.Euler(-MathF.Asin(direction.y) * Mathf.Rad2Deg, MathF.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}
