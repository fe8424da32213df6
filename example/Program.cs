/*
 * Runs the ScoutFormatFix plug-in outside the game. It calls its Awake and Start by reflection,
 * sets ScoutConfig fields from name=value arguments, and fills a Language from the "strings"
 * object of a JSON file. It then prints each token as the hooked lookup returns it and finishes
 * with OnDestroy.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using BepInEx.Configuration;
using OfficialScoutMod.Scout.Content;
using RoR2;

// Plays the part of the game and BepInEx: starts the plug-in, binds the Scout settings, loads a language file and asks for its tokens.
internal static class Program
{
    private static void Main(string[] args)
    {
        var plugin = new ScoutFormatFix();
        Send(plugin, "Awake");
        Send(plugin, "Start");
        // Arguments from the third on are field=value pairs: shotgunDamageCoefficient=0.8 gives
        // that field a new entry holding 0.8, parsed with a dot whatever the machine's culture.
        for (int i = 2; i < args.Length; i++)
        {
            string[] pair = args[i].Split('=');
            float value = float.Parse(pair[1], CultureInfo.InvariantCulture);
            typeof(ScoutConfig).GetField(pair[0]).SetValue(null, new ConfigEntry<float> { Value = value });
        }
        var language = new Language(args[0]);
        var strings = JsonDocument.Parse(File.ReadAllText(args[1])).RootElement.GetProperty("strings").EnumerateObject();
        foreach (var s in strings) language.SetStringByToken(s.Name, s.Value.GetString());
        foreach (var s in strings) Console.WriteLine(s.Name + ": " + language.GetLocalizedStringByToken(s.Name));
        Send(plugin, "OnDestroy");
    }

    private static void Send(ScoutFormatFix plugin, string message)
    {
        // Lifecycle methods are private instance members, so they can only be reached by
        // reflection.
        typeof(ScoutFormatFix).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
    }
}
