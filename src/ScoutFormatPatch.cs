/*
 * Makes a Scout character's skill descriptions show translated keyword text and real damage
 * percentages. Awake applies a Harmony postfix to Language.GetLocalizedStringByToken, Start adds a
 * MonoMod On hook to the same method, and OnDestroy removes both. The hook takes the game's
 * string, swaps fixed English keyword phrases for the current language's entries, then runs the
 * same Postfix. Postfix fills the {0} placeholder of known description tokens with a coefficient
 * read by reflection from another assembly's config class.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx;
using HarmonyLib;
using RoR2;

[BepInPlugin("torrenix.scout.formatfix", "Scout localization format fix", "0.1.0")]
public sealed class ScoutFormatFix : BaseUnityPlugin
{
    /// <summary>
    /// Kept so OnDestroy can call UnpatchSelf, which removes only the patches made under this
    /// Harmony id.
    /// </summary>
    private Harmony harmony;

    private void Awake()
    {
        harmony = new Harmony("torrenix.scout.formatfix");
        // PatchAll finds ScoutFormatPatch through its HarmonyPatch attribute and applies its
        // Postfix method to the game's lookup.
        harmony.PatchAll();
        Logger.LogInfo("Scout localized dynamic formatting enabled");
    }

    private void Start()
    {
        On.RoR2.Language.GetLocalizedStringByToken += ScoutFormatPatch.OnGet;
        Logger.LogInfo("Scout outer language hook enabled");
    }

    private void OnDestroy()
    {
        On.RoR2.Language.GetLocalizedStringByToken -= ScoutFormatPatch.OnGet;
        // The null check covers an OnDestroy that runs without Awake having set the field.
        if (harmony != null) harmony.UnpatchSelf();
    }
}

/// <summary>
/// Harmony matches the method named Postfix by convention and passes it the lookup's return value
/// as the ref parameter __result.
/// </summary>
[HarmonyPatch(typeof(Language), "GetLocalizedStringByToken")]
internal static class ScoutFormatPatch
{
    /// <summary>
    /// Maps a description token to the name of a static field on the config type. Lookups are
    /// case-sensitive, and two tokens share the baseball coefficient.
    /// </summary>
    private static readonly Dictionary<string, string> fields = new Dictionary<string, string>
    {
        { "KENKO_SCOUT_PRIMARY_SPLATTERGUN_DESCRIPTION", "shotgunDamageCoefficient" },
        { "KENKO_SCOUT_PRIMARY_RIFLE_DESCRIPTION", "rifleDamageCoefficient" },
        { "KENKO_SCOUT_PRIMARY_BONK_DESCRIPTION", "baseballDamageCoefficient" },
        { "KENKO_SCOUT_SECONDARY_CLEAVER_DESCRIPTION", "cleaverDamageCoefficient" },
        { "KENKO_SCOUT_SECONDARY_SPIKEDBALL_DESCRIPTION", "baseballDamageCoefficient" },
        { "KENKO_SCOUT_UTILITY_ATOMICBLAST_DESCRIPTION", "atomicBlastDamageCoefficient" }
    };

    /// <summary>
    /// Keys are compared ignoring case, so "FR" also matches "fr". Each array keeps a fixed order:
    /// Agile keyword name, its sentence, Atomic Crits name, its sentence.
    /// </summary>
    private static readonly Dictionary<string, string[]> keywordTranslations = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
    {
        {"pt-BR", new[]{"Ágil", "A habilidade pode ser usada enquanto corre.", "Críticos Atômicos", "O dano aumenta em 125% e todos os ataques aplicam Enfraquecimento."}},
        {"de", new[]{"Flink", "Die Fähigkeit kann beim Sprinten eingesetzt werden.", "Atomare kritische Treffer", "Der Schaden wird um 125 % erhöht und alle Angriffe schwächen."}},
        {"FR", new[]{"Agile", "La compétence peut être utilisée en sprintant.", "Coups critiques atomiques", "Les dégâts augmentent de 125 % et toutes les attaques affaiblissent."}},
        {"IT", new[]{"Agile", "L’abilità può essere usata durante lo scatto.", "Critici atomici", "I danni aumentano del 125% e tutti gli attacchi applicano Indebolimento."}},
        {"es-ES", new[]{"Ágil", "La habilidad se puede usar mientras corres.", "Críticos atómicos", "El daño aumenta un 125% y todos los ataques aplican debilitación."}},
        {"es-419", new[]{"Ágil", "La habilidad se puede usar mientras corres.", "Críticos atómicos", "El daño aumenta un 125% y todos los ataques aplican debilitamiento."}},
        {"RU", new[]{"Проворство", "Умение можно использовать во время бега.", "Атомные критические удары", "Урон увеличивается на 125%, и все атаки накладывают ослабление."}},
        {"UA", new[]{"Спритність", "Здібність можна використовувати під час бігу.", "Атомні критичні удари", "Шкода збільшується на 125%, а всі атаки накладають ослаблення."}},
        {"uk", new[]{"Спритність", "Здібність можна використовувати під час бігу.", "Атомні критичні удари", "Шкода збільшується на 125%, а всі атаки накладають ослаблення."}},
        {"ja", new[]{"俊敏", "ダッシュ中にスキルを使用できます。", "原子クリティカル", "ダメージが125%増加し、すべての攻撃が弱体化を付与します。"}},
        {"ko", new[]{"민첩", "질주 중에도 스킬을 사용할 수 있습니다.", "원자 치명타", "피해량이 125% 증가하고 모든 공격이 약화를 부여합니다."}},
        {"zh-CN", new[]{"敏捷", "奔跑时可以使用此技能。", "原子暴击", "伤害提高125%，所有攻击都会施加虚弱。"}},
        {"tr", new[]{"Çevik", "Yetenek koşarken kullanılabilir.", "Atomik Kritikler", "Hasar %125 artar ve tüm saldırılar Zayıflatma uygular."}},
        {"eo", new[]{"Lerta", "La kapablo uzeblas dum sprintado.", "Atomaj kritikoj", "Damagxo pligrandigxas je 125% kaj cxiuj atakoj aplikas malfortigon."}},
        {"la", new[]{"Agilis", "Haec facultas dum curris adhiberi potest.", "Ictus atomici critici", "Damnum augetur 125% et omnes impetus debilitationem inferunt."}}
    };
    /// <summary>
    /// Set once the type is found. While it stays null, each formatting call scans the loaded
    /// assemblies again.
    /// </summary>
    private static Type configType;

    internal static string OnGet(On.RoR2.Language.orig_GetLocalizedStringByToken orig, Language self, string token)
    {
        string result = orig(self, token);
        string[] values;
        // self.name is the language code used as the key, so strings in unlisted languages pass
        // through unchanged.
        if (self != null && !string.IsNullOrEmpty(result) && keywordTranslations.TryGetValue(self.name, out values))
        {
            result = result.Replace("The skill can be used while sprinting.", values[1])
                           .Replace("Atomic Crits", values[2])
                           .Replace("Damage is increased by 125% and all attacks apply Weaken.", values[3]);
            // "Agile" is replaced only when the translated sprint sentence is present, so the word
            // stays untouched in strings that don't carry that keyword.
            if (result.Contains(values[1])) result = result.Replace("Agile", values[0]);
        }
        Postfix(token, ref result);
        return result;
    }

    private static void Postfix(string token, ref string __result)
    {
        // A string that has already been formatted has no "{0}" left, so running Postfix on it
        // again returns here.
        if (__result == null || __result.IndexOf("{0}", StringComparison.Ordinal) < 0) return;
        string field;
        if (!fields.TryGetValue(token, out field)) return;
        try
        {
            if (configType == null)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    configType = assembly.GetType("OfficialScoutMod.Scout.Content.ScoutConfig", false);
                    if (configType != null) break;
                }
            }
            if (configType == null) return;
            FieldInfo f = configType.GetField(field,
                BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            object cfg = f == null ? null : f.GetValue(null);
            PropertyInfo pv = cfg == null ? null : cfg.GetType().GetProperty("Value");
            if (pv == null) return;
            // The coefficient is scaled to a percentage: a value of 2.5 gives 250.
            float percent = Convert.ToSingle(pv.GetValue(cfg, null)) * 100f;
            // Atomic blast descriptions take two placeholders: {0} gets 100 and {1} gets the
            // computed percent.
            if (field == "atomicBlastDamageCoefficient") __result = string.Format(__result, 100f, percent);
            else __result = string.Format(__result, percent);
        }
        catch (Exception ex)
        {
            // On any failure, such as a placeholder count the arguments can't fill, __result keeps
            // its earlier text and only a warning is logged.
            BepInEx.Logging.Logger.CreateLogSource("ScoutFormatFix").LogWarning(ex.Message);
        }
    }
}
