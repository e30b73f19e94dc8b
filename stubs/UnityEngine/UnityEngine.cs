// A stand-in for the Unity engine, not the engine: just the members that the game's scripts
// and the play program call, doing the real work (objects, frames, coroutines, rotations,
// a sphere cast, input) so that the scripts run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static T[] FindObjectsOfType<T>()
        {
            // Unlike Unity, whose FindObjectsOfType skips inactive objects, this returns the
            // components of every object, active or not.
            return GameObject.all.SelectMany(gameObject => gameObject.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        /// <summary>
        /// Only sets this object's own flag: unlike Unity, no OnEnable or OnDisable is called and
        /// children are not deactivated with it.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        // finds a subclass too, as Unity does: GetComponent<Renderer>() finds a MeshRenderer
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity would call Awake and OnEnable here at once; this stub calls neither, so a
            // script's first call is its Start in RunFrame.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Unity's log
        public static void print(object message) => Console.Error.WriteLine(message);

        public void StartCoroutine(IEnumerator routine) => Application.Resume(routine);
    }

    public class Camera : Behaviour
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    // the scene's meshes are not here, so a collider is a sphere that turns with its transform
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field: unlike Unity, where setting parent keeps the world position, assigning it
        /// here keeps localPosition, so the world position follows the new parent.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
        public Vector3 forward => rotation * Vector3.forward;

        // about its own axes
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 forward => new Vector3(0, 0, 1);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        // Unity's order: z first, then x, then y
        public static Quaternion Euler(float x, float y, float z) => About(0, 1, 0, y) * About(1, 0, 0, x) * About(0, 0, 1, z);

        static Quaternion About(float x, float y, float z, float degrees)
        {
            float half = degrees * MathF.PI / 360f;
            return new Quaternion(x * MathF.Sin(half), y * MathF.Sin(half), z * MathF.Sin(half), MathF.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(turned.x, turned.y, turned.z);
        }
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws when min is above max, whereas Unity's Mathf.Clamp returns a value
        /// without throwing.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        /// <summary>
        /// Unlike Unity's Ray, which normalizes its direction, this stores the direction as given;
        /// SphereCast's distances hold only for a unit direction.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        // the nearest enabled collider of an active object that the swept sphere meets ahead of the ray's origin
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                Vector3 toCentre = collider.transform.position + collider.transform.rotation * collider.center - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float reach = radius + collider.radius;
                float across = Vector3.Dot(toCentre, toCentre) - along * along;
                float distance = along - MathF.Sqrt(reach * reach - across);
                if (collider.enabled && collider.gameObject.activeSelf && across <= reach * reach && distance >= 0 && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public enum KeyCode
    {
        Space, Return, KeypadEnter, UpArrow, Escape, Tab
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
        static Vector2 mouse;

        public static bool anyKeyDown { get; private set; }
        public static string inputString { get; private set; } = "";
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldBefore.Contains(key);
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouse.x : axisName == "Mouse Y" ? mouse.y : 0f;

        // the host sets this frame's input: the keys held, the character typed, and how far the mouse moved
        public static void SetFrame(char? typed, Vector2 mouseMove, params KeyCode[] keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
            mouse = mouseMove;
            inputString = typed?.ToString() ?? "";
            anyKeyDown = typed != null || held.Except(heldBefore).Any();
        }
    }

    public enum CursorLockMode
    {
        None, Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Application
    {
        static readonly List<(IEnumerator routine, float resumeAt, int frame)> waiting = new List<(IEnumerator, float, int)>();
        static int frameCount;

        public static bool isPlaying { get; private set; } = true;

        // play ends: the host's loop stops
        public static void Quit() => isPlaying = false;

        // the host starts a new scene: no objects, coroutines, time or input from the last one
        public static void NewScene()
        {
            GameObject.all.Clear();
            waiting.Clear();
            Time.time = 0;
            Input.SetFrame(null, default);
            isPlaying = true;
        }

        // runs a coroutine up to its next yield
        internal static void Resume(IEnumerator routine)
        {
            // MoveNext runs outside Call's catch, so an exception thrown in a coroutine leaves
            // RunFrame or StartCoroutine, whereas Unity logs it and ends only that coroutine.
            if (routine.MoveNext())
            {
                waiting.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0), frameCount));
            }
        }

        // one frame of Unity's loop: each enabled script of an active object gets its Start once,
        // before its first Update; then the coroutines go on that are due
        public static void RunFrame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>().Where(script => script.enabled && script.gameObject.activeSelf).ToArray();
            foreach (MonoBehaviour script in scripts.Where(script => !script.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            // the event system types this frame's character into the selected input field
            UI.InputField field = EventSystems.EventSystem.current?.currentSelectedGameObject?.GetComponent<UI.InputField>();
            if (field != null)
            {
                field.text += Input.inputString;
            }
            foreach (MonoBehaviour script in scripts)
            {
                Call(script, "Update");
            }
            var due = waiting.FindAll(coroutine => coroutine.frame < frameCount && coroutine.resumeAt <= Time.time);
            waiting.RemoveAll(due.Contains);
            due.ForEach(coroutine => Resume(coroutine.routine));
        }

        // the scripts' Start and Update are private: found by reflection, as Unity does
        static void Call(MonoBehaviour script, string method)
        {
            try
            {
                script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
            }
            catch (TargetInvocationException exception)
            {
                // as in Unity, a script's exception is logged and play goes on
                MonoBehaviour.print(exception.InnerException.GetType().Name + ": " + exception.InnerException.Message);
            }
        }
    }
}
