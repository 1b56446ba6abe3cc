// Stand-in for the host's folder helpers (Pr0fileEditorForms), written from this project's callers.
using System;
using System.IO;

namespace Pr0fileEditorForms
{
    public static class SafeNativeMethods
    {
        /// <summary>The shell folders asked for, by their system folder.</summary>
        public enum FolderID
        {
            PublicPictures = Environment.SpecialFolder.CommonPictures,
            CSIDL_APPDATA_PROGRAMS = Environment.SpecialFolder.Programs,
            DESKTOP = Environment.SpecialFolder.DesktopDirectory
        }
    }

    public static class Folders
    {
        public const string Pr0fileExtension = "pr0";

        /// <summary>Where profiles are imported from by default.</summary>
        public static readonly string Profile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "GalraZo", "Profiles");

        /// <summary>The folder of the user's command group files (Favorites.xml and others).</summary>
        public static readonly string GalraZoCommands = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalraZo", "Commands");

        public static string GetFolder(SafeNativeMethods.FolderID folder)
        {
            return Environment.GetFolderPath((Environment.SpecialFolder)folder);
        }
    }
}
