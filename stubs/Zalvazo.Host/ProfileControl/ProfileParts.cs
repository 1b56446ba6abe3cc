// Stand-in for the host's profile control library (Zalvazo.ProfileControl), written from this project's callers.
namespace Zalvazo.ProfileControl
{
    /// <summary>The parts of the open profile that the views read.</summary>
    public partial class ProfileParts
    {
        private static readonly ProfileParts s_instance = new ProfileParts();

        public static ProfileParts Instance { get { return s_instance; } }
    }
}
