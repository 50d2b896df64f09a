// Stand-in for the mod loader (BepInEx), which this machine lacks.
using System;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// Ignores all three arguments, unlike BepInEx, whose attribute keeps them as its GUID,
        /// Name and Version properties.
        /// </summary>
        public BepInPlugin(string guid, string name, string version)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public BepInDependency(string dependencyGuid)
        {
        }
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        protected ManualLogSource Logger { get; } = new ManualLogSource();
    }
}

namespace BepInEx.Logging
{
    /// <summary>
    /// Has no members here; the BepInEx class takes a source name and offers logging methods such
    /// as LogInfo.
    /// </summary>
    public class ManualLogSource
    {
    }
}
