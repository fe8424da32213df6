// Stand-in for the game Risk of Rain 2 (RoR2.Language) and its generated hooks (MMHOOK's On.RoR2.Language).
using System.Collections.Generic;

namespace RoR2
{
    public class Language
    {
        public readonly string name;
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public Language(string name)
        {
            this.name = name;
        }

        public void SetStringByToken(string token, string localizedString)
        {
            strings[token] = localizedString;
        }

        /// <summary>
        /// A missing token comes back as the token itself here; the game first asks its fallback
        /// language, English, before doing that.
        /// </summary>
        public string GetLocalizedStringByToken(string token)
        {
            On.RoR2.Language.orig_GetLocalizedStringByToken orig = (self, t) =>
            {
                string held;
                return self.strings.TryGetValue(t, out held) ? held : t;
            };
            return On.RoR2.Language.Wrap(orig)(this, token);
        }
    }
}

namespace On.RoR2
{
    public static class Language
    {
        public delegate string orig_GetLocalizedStringByToken(global::RoR2.Language self, string token);

        public delegate string hook_GetLocalizedStringByToken(orig_GetLocalizedStringByToken orig, global::RoR2.Language self, string token);

        public static event hook_GetLocalizedStringByToken GetLocalizedStringByToken;

        internal static orig_GetLocalizedStringByToken Wrap(orig_GetLocalizedStringByToken orig)
        {
            if (GetLocalizedStringByToken == null) return orig;
            foreach (hook_GetLocalizedStringByToken hook in GetLocalizedStringByToken.GetInvocationList())
            {
                var inner = orig;
                orig = (self, token) => hook(inner, self, token);
            }
            return orig;
        }
    }
}
