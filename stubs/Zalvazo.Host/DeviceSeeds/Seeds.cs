// Stand-in for the host's library (Zalvazo.DeviceSeeds), written from this project's callers.
using System;

namespace Zalvazo.DeviceSeeds
{
    /// <summary>One product the host knows: its alias, name and, when plugged in, its device link.</summary>
    public class Seed
    {
        public Guid Alias { get; set; }
        public string Name { get; set; }
        public string LinkName { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>The host's current product and the one plugged in, if any.</summary>
    public class Seeds
    {
        private static readonly Seeds s_instance = new Seeds();

        public static Seeds Instance { get { return s_instance; } }

        public Seed CurSeed { get; set; }
        public Seed PluggedInSeed { get; set; }
        public bool ShowSeedList { get; set; }

        public bool CurSeedPluggedIn { get { return PluggedInSeed != null; } }
        public Guid CurAlias { get { return CurSeed == null ? Guid.Empty : CurSeed.Alias; } }
        public Guid PluggedInAlias { get { return PluggedInSeed == null ? Guid.Empty : PluggedInSeed.Alias; } }
    }
}
