// Stand-in for the Scout mod's settings: the host binds these fields; they hold no values here.
using BepInEx.Configuration;

namespace OfficialScoutMod.Scout.Content
{
    public static class ScoutConfig
    {
        public static ConfigEntry<float> shotgunDamageCoefficient;
        public static ConfigEntry<float> rifleDamageCoefficient;
        public static ConfigEntry<float> baseballDamageCoefficient;
        public static ConfigEntry<float> cleaverDamageCoefficient;
        public static ConfigEntry<float> atomicBlastDamageCoefficient;
    }
}
