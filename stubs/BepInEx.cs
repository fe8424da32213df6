// Stand-in for the BepInEx mod loader: only the members that the plug-in calls.
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BepInPlugin : Attribute
    {
        public readonly string Name;

        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.Name = Name;
        }
    }

    public abstract class BaseUnityPlugin
    {
        protected readonly Logging.ManualLogSource Logger;

        protected BaseUnityPlugin()
        {
            var plugin = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Logger = Logging.Logger.CreateLogSource(plugin.Name);
        }
    }
}

namespace BepInEx.Logging
{
    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string name)
        {
            return new ManualLogSource(name);
        }
    }

    public sealed class ManualLogSource
    {
        private readonly string name;

        public ManualLogSource(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Writes straight to the console; BepInEx's own ManualLogSource hands the message to its
        /// registered log listeners instead.
        /// </summary>
        public void LogInfo(object data)
        {
            Console.WriteLine("[Info   :" + name + "] " + data);
        }

        public void LogWarning(object data)
        {
            Console.WriteLine("[Warning:" + name + "] " + data);
        }
    }
}

namespace BepInEx.Configuration
{
    public sealed class ConfigEntry<T>
    {
        public T Value { get; set; }
    }
}
