// Stand-in for the Unity engine, not Unity itself: objects, components and behaviours with only the
// members this game calls, so its scripts build and run without the engine. No physics, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies a GameObject with its components and children, in the same active state.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // The cast makes this stub copy only GameObjects and throw for a component, whereas
            // Unity also clones a component's whole object and returns the copied component.
            GameObject copy = ((GameObject)(Object)original).Copy();
            copy.name += "(Clone)";
            return (T)(Object)copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Sends OnEnable or OnDisable to the awake behaviours below that turn on or off with it.
        /// </summary>
        public void SetActive(bool value)
        {
            MonoBehaviour[] behaviours = GetComponentsInChildren<MonoBehaviour>(true);
            bool[] before = behaviours.Select(b => b.isActiveAndEnabled).ToArray();
            activeSelf = value;
            for (int i = 0; i < behaviours.Length; i++)
            {
                // Only awake behaviours get messages here. Unity instead wakes a behaviour the
                // first time its object becomes active, while this stub leaves Awake to the next
                // Engine.Frame.
                if (behaviours[i].awake && before[i] != behaviours[i].isActiveAndEnabled)
                {
                    Engine.Send(behaviours[i], before[i] ? "OnDisable" : "OnEnable");
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            // Unity calls Awake, and OnEnable, at once on an active object; in this stub they wait
            // for the next Engine.Frame.
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Itself and everything below; without includeInactive only what is active in the hierarchy.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree().Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        IEnumerable<GameObject> Tree()
        {
            return transform.Cast<Transform>().SelectMany(child => child.gameObject.Tree()).Prepend(this);
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name);
            copy.activeSelf = activeSelf;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Skip(1))
            {
                // The copy is shallow, so fields of the copy that pointed into the original
                // hierarchy still point there. Unity remaps such references to the cloned objects.
                copy.Attach(component.Copy());
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Copy().transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// Position, rotation and the place in the hierarchy; enumerating it gives the children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// This position is independent of the parent, so moving a parent leaves its children where
        /// they are, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled sends no OnEnable or OnDisable in this stub, unlike Unity.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;
        List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine to its first yield at once; the frame loop goes on with it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            if (coroutine.Step())
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            coroutines.RemoveAll(c => c.routine == routine);
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        internal void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                // A coroutine stopped by one that ran before it in this frame stays stopped.
                if (coroutines.Contains(coroutine) && coroutine.Due() && !coroutine.Step())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awake = false;
            copy.started = false;
            copy.coroutines = new List<Coroutine>();
            return copy;
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator routine;
        float wait;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        /// <summary>
        /// Counts one frame off the wait; true once the wait is over.
        /// </summary>
        internal bool Due()
        {
            wait -= Time.deltaTime;
            return wait < 0.0001f;
        }

        /// <summary>
        /// Runs the routine to its next yield; false once it has ended.
        /// </summary>
        internal bool Step()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            WaitForSeconds seconds = routine.Current as WaitForSeconds;
            wait = seconds == null ? 0 : seconds.seconds;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class Camera : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        bool playing;

        public void Play()
        {
            playing = true;
            Console.WriteLine("sound: " + name);
        }

        public void Stop()
        {
            if (playing)
            {
                playing = false;
                Console.WriteLine("sound: " + name + " stops");
            }
        }
    }

    public class MeshRenderer : Component
    {
        public Material[] materials = { new Material() };
    }

    public class Material
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// Blank art: a name only.
    /// </summary>
    public class Sprite : Object
    {
        /// <summary>
        /// Unity's Sprite has no public constructor; this stub makes a sprite from a name alone.
        /// </summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}
