// Stand-in for the host's helper library (Zalvazo.Helpers), written from this project's callers.
using System;
using System.Drawing;

namespace Zalvazo.Helpers
{
    public static class FileIcon
    {
        /// <summary>Callers write either LARGE/SMALL or Large/Small.</summary>
        public enum Size
        {
            LARGE,
            SMALL,
            Large = LARGE,
            Small = SMALL
        }

        /// <summary>The icon the system shows for the file (16 x 16 for SMALL); null when it has none.</summary>
        public static Icon GetFileIcon(string path, Size size)
        {
            try
            {
                using (Icon icon = Icon.ExtractAssociatedIcon(path))
                    return size == Size.SMALL ? new Icon(icon, 16, 16) : (Icon)icon.Clone();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void DestroyIcon(Icon icon)
        {
            icon.Dispose();
        }
    }
}
