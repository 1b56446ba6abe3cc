// Stand-in for the host's folder helpers (Pr0fileEditorForms), written from this project's callers.
using System;

namespace Pr0fileEditorForms
{
    public static class SafeNativeMethods
    {
        /// <summary>The shell folders asked for, by their system folder.</summary>
        public enum FolderID
        {
            PublicPictures = Environment.SpecialFolder.CommonPictures
        }
    }

    public static class Folders
    {
        public static string GetFolder(SafeNativeMethods.FolderID folder)
        {
            return Environment.GetFolderPath((Environment.SpecialFolder)folder);
        }
    }
}
