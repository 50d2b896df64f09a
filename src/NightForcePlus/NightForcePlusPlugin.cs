/*
 * Applies every Harmony patch in its own assembly and has OtherLoader load the item assets from
 * the folder that holds this plugin.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using RalvaRix;
using OtherLoader;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace RalvaRix.NightForcePlus
{
    [BepInPlugin("RalvaRix.NightFocePlus", "NightForcePlus", "0.0.1")]
    [BepInDependency("RalvaRix.OtherLoader")]
    public partial class NightForcePlusPlugin : BaseUnityPlugin
    {
        public static string BasePath;
        /// <summary>
        /// The new keyword hides the inherited instance Logger with a static one, which Awake fills
        /// in.
        /// </summary>
        public static new ManualLogSource Logger;

        static NightForcePlusPlugin()
        {
            // This is set once in the static constructor, so the folder is already known when
            // LoadAssets registers it.
            BasePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        private void Awake()
        {
            Logger = base.Logger;
            LoadAssets();
        }

        private void LoadAssets()
        {
            var assembly = Assembly.GetExecutingAssembly();
            Harmony.CreateAndPatchAll(assembly, "RalvaRix.NightForcePlus");
            OtherLoader.OtherLoader.RegisterDirectLoad(BasePath, "RalvaRix.NightForcePlus", "", "", "fenrerio-nightforceplus", "");
        }
    }
}
