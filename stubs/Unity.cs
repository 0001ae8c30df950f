// Stand-in for the Unity engine, which can't be had here: only the members that the game and its start call; no renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    // Copies the original's GameObject with its components; references to the original's own parts point at the copy's.
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
        GameObject source = original as GameObject ?? (original as Component).gameObject;
        GameObject copy = new GameObject();
        copy.components.Clear();
        Dictionary<Object, Object> copies = new Dictionary<Object, Object> { [source] = copy };
        foreach (Component component in source.components) {
            Component clone = (Component)component.MemberwiseClone();
            copies[component] = clone;
            copy.components.Add(clone);
        }
        foreach (Component clone in copy.components) {
            foreach (FieldInfo field in clone.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                if (field.GetValue(clone) is Object value && copies.TryGetValue(value, out Object target)) {
                    field.SetValue(clone, target);
                }
            }
        }
        // Rotation is ignored here; Unity applies it.
        copy.transform.position = position;
        return (T)copies[original];
    }

    public static void Destroy(Object obj) {
        // Removes at once and only a GameObject; Unity destroys at the end of the frame and can
        // also destroy components.
        GameObject.scene.Remove(obj as GameObject);
    }

    public static T[] FindObjectsOfType<T>() where T : Object {
        // Inactive objects are included here; Unity's default leaves them out.
        return GameObject.scene.SelectMany(g => g.components).OfType<T>().ToArray();
    }
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    public bool activeSelf { get; private set; } = true;
    public Transform transform => GetComponent<Transform>();

    public GameObject() {
        AddComponent<Transform>();
        scene.Add(this);
    }

    public T AddComponent<T>() where T : Component, new() {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() {
        return components.OfType<T>().FirstOrDefault();
    }

    public void SetActive(bool value) {
        activeSelf = value;
    }

    // Calls the named method, private ones too, on each component.
    public void SendMessage(string methodName) {
        foreach (Component component in components) {
            component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(component, null);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() {
        return gameObject.GetComponent<T>();
    }
}

public class MonoBehaviour : Component { }

public class Transform : Component { public Vector3 position; }

public class SpriteRenderer : Component { public Color color; }

public class ScriptableObject : Object { }

public class SerializeField : Attribute { }

public class CreateAssetMenu : Attribute { }

public record struct Vector3(float x, float y, float z = 0f)
{
    public static readonly Vector3 zero = new Vector3(0f, 0f);
    public static readonly Vector3 one = new Vector3(1f, 1f, 1f);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
        Vector3 toTarget = target - current;
        float distance = MathF.Sqrt(toTarget.x * toTarget.x + toTarget.y * toTarget.y + toTarget.z * toTarget.z);
        return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
    }
}

/// <summary>
/// All four fields are zero here; Unity's identity has w = 1.
/// </summary>
public struct Quaternion { public static readonly Quaternion identity = new Quaternion(); }

public record struct Color(float r, float g, float b, float a = 1f)
{
    public static readonly Color green = new Color(0f, 1f, 0f);
}

public static class Mathf
{
    public static int Max(int a, int b) => Math.Max(a, b);
    public static int Min(int a, int b) => Math.Min(a, b);
    public static int FloorToInt(float f) => (int)MathF.Floor(f);
}

public static class Random
{
    private static readonly System.Random random = new System.Random();

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine(message);
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
}

public static class Input { public static Vector3 mousePosition; }

/// <summary>
/// Fixed at 0.02 here; in Unity it is each frame's duration.
/// </summary>
public static class Time { public static float deltaTime = 0.02f; }

// A camera that maps the screen onto the world one to one.
public class Camera
{
    public static readonly Camera main = new Camera();

    /// <summary>
    /// Returns the position unchanged; Unity projects it through the camera.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) => position;
}
