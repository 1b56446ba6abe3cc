// Stand-in for the host's file library (Zalvazo.File), written from this project's callers: Windows shortcut
// (.lnk) files to folders, written and read in the shell link format (a header and a LinkInfo holding the
// local path of the target, in ANSI and in Unicode).
using System;
using System.IO;
using System.Text;

namespace Zalvazo.File
{
    public class ShortcutInformation
    {
        private const uint HasLinkTargetIDList = 0x1, HasLinkInfo = 0x2, IsUnicode = 0x80, FileAttributeDirectory = 0x10;
        private static readonly Guid LinkClsid = new Guid("00021401-0000-0000-C000-000000000046");

        private string m_shortcutPath;

        /// <summary>The folder the shortcut points to.</summary>
        public string TargetPath { get; private set; }

        /// <summary>Prepares a shortcut in the folder shortcutDirectory, named after the target folder.</summary>
        public void SetupDirectoryInfo(string targetDirectory, string shortcutDirectory)
        {
            TargetPath = Path.GetFullPath(targetDirectory).TrimEnd(Path.DirectorySeparatorChar);
            m_shortcutPath = Path.Combine(shortcutDirectory, Path.GetFileName(TargetPath) + ".lnk");
        }

        public void CreateShortcut()
        {
            byte[] ansiPath = Encoding.ASCII.GetBytes(TargetPath + "\0");
            byte[] unicodePath = Encoding.Unicode.GetBytes(TargetPath + "\0");
            const int linkInfoHeaderSize = 0x24, volumeIdSize = 0x11;
            int localBasePathOffset = linkInfoHeaderSize + volumeIdSize;
            int commonPathSuffixOffset = localBasePathOffset + ansiPath.Length;
            int unicodePathOffset = commonPathSuffixOffset + 1;
            int unicodeSuffixOffset = unicodePathOffset + unicodePath.Length;
            int linkInfoSize = unicodeSuffixOffset + 2;

            using (BinaryWriter writer = new BinaryWriter(System.IO.File.Create(m_shortcutPath)))
            {
                writer.Write(0x4C);
                writer.Write(LinkClsid.ToByteArray());
                writer.Write(HasLinkInfo | IsUnicode);
                writer.Write(FileAttributeDirectory);
                writer.Write(new byte[24]);     // creation, access and write times
                writer.Write(0);                // file size
                writer.Write(0);                // icon index
                writer.Write(1);                // show normal
                writer.Write(new byte[12]);     // hot key and reserved

                writer.Write(linkInfoSize);
                writer.Write(linkInfoHeaderSize);
                writer.Write(1);                // VolumeIDAndLocalBasePath
                writer.Write(linkInfoHeaderSize);
                writer.Write(localBasePathOffset);
                writer.Write(0);                // no network link
                writer.Write(commonPathSuffixOffset);
                writer.Write(unicodePathOffset);
                writer.Write(unicodeSuffixOffset);
                writer.Write(volumeIdSize);
                writer.Write(3);                // fixed drive
                writer.Write(0);                // serial number
                writer.Write(0x10);             // label offset
                writer.Write((byte)0);          // empty label
                writer.Write(ansiPath);
                writer.Write((byte)0);          // empty suffix
                writer.Write(unicodePath);
                writer.Write((short)0);         // empty suffix
                writer.Write(0);                // no extra data
            }
        }

        /// <summary>Reads the target of a shortcut file; null when the file holds no local target.</summary>
        internal static ShortcutInformation Read(string shortcutPath)
        {
            using (BinaryReader reader = new BinaryReader(System.IO.File.OpenRead(shortcutPath)))
            {
                if (reader.ReadUInt32() != 0x4C || new Guid(reader.ReadBytes(16)) != LinkClsid)
                    return null;
                uint flags = reader.ReadUInt32();
                reader.BaseStream.Position = 0x4C;
                if ((flags & HasLinkTargetIDList) != 0)
                    reader.BaseStream.Position += reader.ReadUInt16();
                if ((flags & HasLinkInfo) == 0)
                    return null;

                long start = reader.BaseStream.Position;
                reader.ReadUInt32();
                uint headerSize = reader.ReadUInt32();
                uint linkInfoFlags = reader.ReadUInt32();
                reader.ReadUInt32();
                uint basePath = reader.ReadUInt32();
                reader.ReadUInt32();
                uint suffix = reader.ReadUInt32();
                if ((linkInfoFlags & 1) == 0)
                    return null;

                string target;
                if (headerSize >= 0x24)
                {
                    uint unicodeBasePath = reader.ReadUInt32(), unicodeSuffix = reader.ReadUInt32();
                    target = ReadString(reader, start + unicodeBasePath, true) + ReadString(reader, start + unicodeSuffix, true);
                }
                else
                    target = ReadString(reader, start + basePath, false) + ReadString(reader, start + suffix, false);
                return new ShortcutInformation { TargetPath = target, m_shortcutPath = shortcutPath };
            }
        }

        private static string ReadString(BinaryReader reader, long position, bool unicode)
        {
            reader.BaseStream.Position = position;
            StringBuilder text = new StringBuilder();
            for (char c = unicode ? (char)reader.ReadUInt16() : (char)reader.ReadByte(); c != 0; c = unicode ? (char)reader.ReadUInt16() : (char)reader.ReadByte())
                text.Append(c);
            return text.ToString();
        }
    }

    public static class Shortcut
    {
        /// <summary>The shortcut's target; null when the file can't be read as a shortcut to a local path.</summary>
        public static ShortcutInformation GetShortcutInformation(string shortcutPath)
        {
            try
            {
                return ShortcutInformation.Read(shortcutPath);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
