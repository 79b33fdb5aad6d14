// Stand-in for the Unity engine: only the members that src/ calls, plus what a host (example/,
// tests/) needs to drive the scripts. It keeps objects, positions, scales and active states;
// it renders nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(float d, Vector3 a) { return new Vector3(d * a.x, d * a.y, d * a.z); }

        public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    // Holds its Euler angles in degrees; nothing here turns a rotation into a matrix.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public class Transform
    {
        // No parents in the stand-in, so position and localPosition are the same value.
        public Vector3 position;
        public Vector3 localPosition { get { return position; } set { position = value; } }
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public void Rotate(float x, float y, float z)
        {
            rotation.eulerAngles = rotation.eulerAngles + new Vector3(x, y, z);
        }

        // Moves the position round the axis through point by angle degrees, the way Unity turns
        // (+90 about up takes +x to -z).
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float length = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            Vector3 k = (1 / length) * axis;
            Vector3 v = position - point;
            double a = angle * Math.PI / 180;
            float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
            Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
            float dot = k.x * v.x + k.y * v.y + k.z * v.z;
            position = point + cos * v + sin * cross + (dot * (1 - cos)) * k;
        }
    }

    public class GameObject
    {
        // Every object made, in order, so the host can show the scene.
        public static readonly List<GameObject> all = new List<GameObject>();

        public string name;
        public readonly Transform transform = new Transform();
        private bool m_active = true;
        private readonly List<MonoBehaviour> m_components = new List<MonoBehaviour>();

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        public bool activeSelf { get { return m_active; } }

        public void SetActive(bool value)
        {
            m_active = value;
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            component.gameObject = this;
            m_components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : MonoBehaviour
        {
            foreach (MonoBehaviour component in m_components)
            {
                if (component is T)
                    return (T)component;
            }
            return null;
        }

        // Calls the method of that name, public or not, on every component that has one, as
        // Unity calls Start and Update.
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour component in m_components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                    method.Invoke(component, null);
            }
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            copy.m_active = original.m_active;
            return copy;
        }
    }

    public class MonoBehaviour
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : MonoBehaviour
        {
            return gameObject.GetComponent<T>();
        }
    }

    public enum KeyCode
    {
        A, D, E, P, Alpha1, Alpha2, Alpha3
    }

    public static class Input
    {
        // The key the host says is down this frame, by Unity's name ("left", "a", "1", ...).
        public static string keyDown;

        public static bool GetKeyDown(string name)
        {
            return name == keyDown;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(key.ToString().ToLowerInvariant().Replace("alpha", ""));
        }
    }

    public static class Time
    {
        // Seconds since the last frame, set by the host.
        public static float deltaTime;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        private readonly List<Action<T>> m_listeners = new List<Action<T>>();

        public void AddListener(Action<T> call)
        {
            m_listeners.Add(call);
        }

        public void Invoke(T arg)
        {
            foreach (Action<T> call in m_listeners)
                call(arg);
        }
    }
}

namespace UnityEngine.UI
{
}
