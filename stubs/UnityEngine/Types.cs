// A stand-in for the Unity engine: values, time, input and the components the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        // Unity's near-equality.
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => Vector3.Lerp(a, b, t);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static int Range(int min, int max) => rng.Next(min, max);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(rng.NextSingle() * 2 - 1, rng.NextSingle() * 2 - 1, rng.NextSingle() * 2 - 1);
                }
                while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
                return v;
            }
        }
    }

    public static class Input
    {
        // The keys the host pressed this frame.
        public static HashSet<string> keys = new HashSet<string>();

        public static bool GetKeyDown(string key) => keys.Contains(key);
    }

    public class Event
    {
        public static Event current = new Event();

        public void Use() { }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Raises quitting and returns. Unlike Unity, nothing ends the program; it keeps running
        /// until the host's loop sees the flag.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class Sprite : Object
    {
    }

    public class Material
    {
        public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Material material = new Material();
    }

    public class Collider2D : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        // The state last played.
        public string state;

        /// <summary>
        /// Only records the name: unlike Unity's Animator, no clip plays and the state name is
        /// never checked.
        /// </summary>
        public void Play(string stateName) { state = stateName; }
    }
}
