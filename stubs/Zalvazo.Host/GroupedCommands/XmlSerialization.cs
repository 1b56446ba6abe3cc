// Stand-in for the host's grouped command library (Zalvazo.GroupedCommands), written from this project's callers.
// Command groups as XML:
//   <GroupedCommands>
//     <Group Name="Keyboard">
//       <Command Name="Copy" Description="..." Common="True" Devices="alias;alias" Image="base64 PNG">
//         <CommandAction Name="Copy" Guid="..."> action blocks as the profile saves them </CommandAction>
//       </Command>
//     </Group>
//   </GroupedCommands>
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Linq;

namespace Zalvazo.GroupedCommands
{
    public static class XmlSerialization
    {
        public enum ReadType
        {
            Data,
            File
        }

        /// <summary>The groups by name, in document order; null when the XML (text or file) can't be read.</summary>
        public static Dictionary<string, List<CommandData>> DataFrom(string source, ReadType type = ReadType.Data)
        {
            try
            {
                XDocument document = type == ReadType.File ? XDocument.Load(source) : XDocument.Parse(source);
                Dictionary<string, List<CommandData>> data = new Dictionary<string, List<CommandData>>();
                foreach (XElement group in document.Root.Elements("Group"))
                {
                    List<CommandData> commands = new List<CommandData>();
                    foreach (XElement element in group.Elements("Command"))
                        commands.Add(Read(element));
                    data[(string)group.Attribute("Name")] = commands;
                }
                return data;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void DataToFile(Dictionary<string, List<CommandData>> data, string filename)
        {
            XElement root = new XElement("GroupedCommands");
            foreach (KeyValuePair<string, List<CommandData>> group in data)
            {
                XElement groupElement = new XElement("Group", new XAttribute("Name", group.Key));
                foreach (CommandData command in group.Value)
                    groupElement.Add(Write(command));
                root.Add(groupElement);
            }
            new XDocument(root).Save(filename);
        }

        private static CommandData Read(XElement element)
        {
            CommandData command = new CommandData();
            command.Name = (string)element.Attribute("Name");
            command.Description = (string)element.Attribute("Description");
            command.IsCommonCommand = (bool?)element.Attribute("Common") ?? false;
            foreach (string alias in ((string)element.Attribute("Devices") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                command.SupportedDevices.Add(Guid.Parse(alias));
            string image = (string)element.Attribute("Image");
            if (!string.IsNullOrEmpty(image))
                using (Bitmap bitmap = new Bitmap(new MemoryStream(Convert.FromBase64String(image))))
                    command.Image = new Bitmap(bitmap);
            foreach (XElement node in element.Elements())
                command.Command = SaiNode.Base.FromXml(node) as SaiNode.Schema.SD.Command;
            return command;
        }

        private static XElement Write(CommandData command)
        {
            XElement element = new XElement("Command",
                new XAttribute("Name", command.Name ?? string.Empty),
                new XAttribute("Description", command.Description ?? string.Empty),
                new XAttribute("Common", command.IsCommonCommand),
                new XAttribute("Devices", string.Join(";", command.SupportedDevices)));
            if (command.Image != null)
                using (MemoryStream stream = new MemoryStream())
                {
                    command.Image.Save(stream, ImageFormat.Png);
                    element.SetAttributeValue("Image", Convert.ToBase64String(stream.ToArray()));
                }
            if (command.Command != null)
                element.Add(command.Command.ToXml());
            return element;
        }
    }
}
