// Stand-in for the host's profile control library (Zalvazo.ProfileControl), written from this project's callers.
using System.Collections.Generic;

namespace Zalvazo.ProfileControl
{
    public partial class ProfileParts
    {
        /// <summary>The shift nodes of the open profile, in profile order.</summary>
        public List<BraveRia.Base> ShiftList { get; } = new List<BraveRia.Base>();

        /// <summary>The shift the profile is shown and edited in.</summary>
        public BraveRia.Schema.SD.Shift ShiftState { get; set; }
    }
}
