// Stand-in for the game engine (UnityEngine), which this machine lacks: only the members the mod
// calls, enough to run its components here. Transforms have no parent, and turn about z only.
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

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator -(Vector3 v) => new Vector3(-v.x, -v.y, -v.z);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    }

    public static class Time
    {
        // One physics step.
        public static float deltaTime => 0.02f;
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class GameObject
    {
        private readonly List<Component> components = new List<Component>();

        public Transform transform { get; } = new Transform();

        // Adds the component and runs its Awake, as the engine does.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Call(component, "Awake");
            return component;
        }

        // Calls the method of that name, public or not, on each component.
        public void SendMessage(string methodName)
        {
            foreach (var component in components)
                Call(component, methodName);
        }

        private static void Call(Component component, string methodName)
        {
            var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(component, null);
        }
    }

    public class Transform
    {
        private Vector3 angles;

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            get => localPosition;
            set => localPosition = value;
        }

        // Degrees, folded into 0..360 as the engine reports them.
        public Vector3 localEulerAngles
        {
            get => angles;
            set => angles = new Vector3(Fold(value.x), Fold(value.y), Fold(value.z));
        }

        public Vector3 eulerAngles
        {
            get => localEulerAngles;
            set => localEulerAngles = value;
        }

        public Vector3 forward
        {
            get
            {
                double x = angles.x * Math.PI / 180, y = angles.y * Math.PI / 180;
                return new Vector3((float)(Math.Cos(x) * Math.Sin(y)), (float)-Math.Sin(x), (float)(Math.Cos(x) * Math.Cos(y)));
            }
        }

        // Turns the position about the point and the rotation about the axis, which is +z or -z.
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            angle *= Math.Sign(axis.z);
            double radians = angle * Math.PI / 180, dx = localPosition.x - point.x, dy = localPosition.y - point.y;
            localPosition = new Vector3(point.x + (float)(dx * Math.Cos(radians) - dy * Math.Sin(radians)),
                point.y + (float)(dx * Math.Sin(radians) + dy * Math.Cos(radians)), localPosition.z);
            localEulerAngles = new Vector3(angles.x, angles.y, angles.z + angle);
        }

        private static float Fold(float degrees) => ((degrees % 360) + 360) % 360;
    }
}
