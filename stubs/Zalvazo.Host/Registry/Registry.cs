// Stand-in for the host's registry helpers (Zalvazo.Registry), written from this project's callers:
// the startup profile of each product alias, kept in memory (not in the Windows registry).
using System;
using System.Collections.Generic;

namespace Zalvazo
{
    public static class Registry
    {
        private static readonly Dictionary<Guid, string> s_startupProfiles = new Dictionary<Guid, string>();

        /// <summary>The profile stored for the alias (null when none); false when it can't be read.</summary>
        public static bool GetStartupProfile(Guid alias, out string profile)
        {
            lock (s_startupProfiles)
                s_startupProfiles.TryGetValue(alias, out profile);
            return true;
        }

        public static bool SetStartupProfile(Guid alias, string profile)
        {
            lock (s_startupProfiles)
                s_startupProfiles[alias] = profile;
            return true;
        }

        public static bool RemoveStartupProfile(Guid alias)
        {
            lock (s_startupProfiles)
                s_startupProfiles.Remove(alias);
            return true;
        }
    }
}
