// Stand-in for the host's profile schema library (BraveRia), written from this project's callers.
using System;

namespace BraveRia
{
    /// <summary>A node of the profile schema; shown by its name.</summary>
    public class Base
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace BraveRia.Schema.SD
{
    /// <summary>A shift (mode) of the profile, known by its guid.</summary>
    public class Shift : Base
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
    }
}
