// Stand-in for the host's profile control library (Zalvazo.ProfileControl), written from this project's callers.
using SaiNode;
using SaiNode.Schema.SD;
using Zalvazo.ProfileEditorControl;

namespace Zalvazo.ProfileControl
{
    public partial class ProfileParts
    {
        /// <summary>The command list of the open profile (added to it when missing); an empty list when no profile is open.</summary>
        public CommandList CommandList
        {
            get { return Part<CommandList>(ProfileDoc.Instance.Profile.CurrentProfile) ?? new CommandList(); }
        }

        /// <summary>The first child of the node of type T, added when there is none; null for no node.</summary>
        internal static T Part<T>(Base node) where T : Base, new()
        {
            if (node == null)
                return null;
            for (int i = 0; i < node.NChildren; i++)
            {
                T part = node.GetChild(i) as T;
                if (part != null)
                    return part;
            }
            T added = new T();
            added.Parent = node;
            return added;
        }
    }
}
