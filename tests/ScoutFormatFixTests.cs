/*
 * xUnit tests that run ScoutFormatFix's private Awake, Start and OnDestroy by reflection and check
 * what Language.GetLocalizedStringByToken returns for Scout tokens. Each test gets a new plug-in
 * whose constructor sets the shotgun coefficient to 0.8 and the atomic blast coefficient to 4.
 * Dispose calls OnDestroy after every test, including tests that already called it, so OnDestroy
 * must cope with running twice.
 */
using System;
using System.Reflection;
using BepInEx.Configuration;
using OfficialScoutMod.Scout.Content;
using RoR2;
using Xunit;

// One class: the hooks, the Harmony patches and ScoutConfig are process-wide, so its tests never run at once.
public sealed class ScoutFormatFixTests : IDisposable
{
    private const string Splattergun = "KENKO_SCOUT_PRIMARY_SPLATTERGUN_DESCRIPTION";
    private readonly ScoutFormatFix plugin = new ScoutFormatFix();

    public ScoutFormatFixTests()
    {
        ScoutConfig.shotgunDamageCoefficient = new ConfigEntry<float> { Value = 0.8f };
        ScoutConfig.atomicBlastDamageCoefficient = new ConfigEntry<float> { Value = 4f };
    }

    public void Dispose()
    {
        Send("OnDestroy");
    }

    private void Send(params string[] messages)
    {
        foreach (string message in messages)
            typeof(ScoutFormatFix).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
    }

    /// <summary>
    /// Builds a new Language holding one token, so each lookup passes through whichever hooks are
    /// subscribed at that moment.
    /// </summary>
    private static string Get(string name, string token, string held)
    {
        var language = new Language(name);
        language.SetStringByToken(token, held);
        return language.GetLocalizedStringByToken(token);
    }

    [Fact]
    public void GermanSplattergunIsTranslatedAndFormatted()
    {
        Send("Awake", "Start");
        // The shotgun coefficient 0.8 shows up as 80, that is, times 100.
        Assert.Equal("Flink: 80%. Die Fähigkeit kann beim Sprinten eingesetzt werden.",
            Get("de", Splattergun, "Agile: {0}%. The skill can be used while sprinting."));
    }

    [Fact]
    public void AtomicBlastFillsHundredAndTheCoefficient()
    {
        Send("Awake", "Start");
        // {0} is filled with a fixed 100, and {1} is 4 × 100 = 400 from the atomic blast
        // coefficient.
        Assert.Equal("Atomare kritische Treffer: 100, 400. Der Schaden wird um 125 % erhöht und alle Angriffe schwächen.",
            Get("de", "KENKO_SCOUT_UTILITY_ATOMICBLAST_DESCRIPTION",
                "Atomic Crits: {0}, {1}. Damage is increased by 125% and all attacks apply Weaken."));
    }

    [Fact]
    public void AfterOnDestroyTheHeldStringComesBack()
    {
        Send("Awake", "Start", "OnDestroy");
        Assert.Equal("Agile: {0}%. The skill can be used while sprinting.",
            Get("de", Splattergun, "Agile: {0}%. The skill can be used while sprinting."));
    }

    [Fact]
    public void AwakeAloneAppliesTheHarmonyPatch()
    {
        // With Awake alone, the text is formatted but not translated; after OnDestroy, the held
        // string is returned raw.
        Send("Awake");
        Assert.Equal("Agile: 80%. The skill can be used while sprinting.",
            Get("de", Splattergun, "Agile: {0}%. The skill can be used while sprinting."));
        Send("OnDestroy");
        Assert.Equal("Agile: {0}%", Get("de", Splattergun, "Agile: {0}%"));
    }

    [Fact]
    public void EdgeCasesOfLanguagesTokensAndFormats()
    {
        Send("Awake", "Start");
        // The rifle token is left as it is, placeholder included.
        Assert.Equal("{0}%", Get("de", "KENKO_SCOUT_PRIMARY_RIFLE_DESCRIPTION", "{0}%"));
        // English text is formatted but not translated, while French gets its own translation.
        Assert.Equal("Atomic Crits 80", Get("en", Splattergun, "Atomic Crits {0}"));
        Assert.Equal("Coups critiques atomiques 80", Get("fr", Splattergun, "Atomic Crits {0}"));
        // Only the full German sentence is translated; this shorter text is just formatted.
        Assert.Equal("Agile 80", Get("de", Splattergun, "Agile {0}"));
        // A placeholder with no matching value, {2}, leaves the whole string unchanged.
        Assert.Equal("{0} {2}", Get("de", Splattergun, "{0} {2}"));
    }
}
