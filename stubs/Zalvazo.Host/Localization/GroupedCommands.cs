// Stand-in for the host's localization library (Zalvazo.Localization), written from this project's callers.
using System.IO;

namespace Zalvazo.Localization
{
    /// <summary>The built-in command groups as XML (see Zalvazo.GroupedCommands.XmlSerialization), shipped in GroupedCommands.xml.</summary>
    public static class GroupedCommands
    {
        public static string GetXmlData()
        {
            using (Stream stream = typeof(GroupedCommands).Assembly.GetManifestResourceStream("Zalvazo.Localization.GroupedCommands.xml"))
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }
}
