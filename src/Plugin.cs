using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using MycoMerger.util;

namespace MycoMerger
{
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    public class Plugin : BaseUnityPlugin
    {
        public const string PluginGuid = "bramelor.inscryption.mycomerger";
        public const string PluginName = "MycoMerger";
        public const string PluginVersion = "1.0.1";
        public static ManualLogSource Log;
        private void Awake()
        {
            Log = Logger;
            new Harmony(PluginGuid).PatchAll();
#if DEBUG
            TestUtilities.DoTestSetup();
#else
            Log.LogInfo("Plugin " + PluginName + " " + PluginVersion + " is loaded!");
#endif
        }
    }
}
