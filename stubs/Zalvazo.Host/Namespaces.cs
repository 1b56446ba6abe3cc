// Stand-in for namespaces of the host's libraries that this project names only in using lines;
// each needs one type to exist.
namespace Zalvazo.AutoUpdate { internal static class Placeholder { } }
namespace Zalvazo.Symbols { internal static class Placeholder { } }
namespace Zalvazo.EasterEggs { internal static class Placeholder { } }
namespace Zalvazo.DirectOutput { internal static class Placeholder { } }
namespace SaiNode.Operations { internal static class Placeholder { } }
namespace Pr0fileEditorForms.Structures.Missing_Features { internal static class Placeholder { } }
