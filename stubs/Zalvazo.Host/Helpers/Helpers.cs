// Stand-in for the host's helper library (Zalvazo.Helpers), written from this project's callers.
using System;
using System.IO;
using System.Windows.Threading;
using System.Windows.Media.Imaging;

namespace Zalvazo.Helpers
{
    /// <summary>Runs a delegate on the thread that created this helper (the UI thread), also when that thread's dispatcher is not running yet.</summary>
    public class Threading
    {
        public delegate void ThreadSafeDelegateNoArgs();

        private readonly Dispatcher m_dispatcher = Dispatcher.CurrentDispatcher;

        public void MakeThreadSafe(ThreadSafeDelegateNoArgs method)
        {
            if (m_dispatcher.CheckAccess())
                method();
            else
                m_dispatcher.BeginInvoke(method);
        }
    }

    public static partial class ImageHelpers
    {
        public static BitmapSource ConvertToBitmapSource(System.Drawing.Image image)
        {
            if (image == null)
                return null;

            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
        }
    }

    public static class GeneralHelpers
    {
        public static bool is64BitEnviroment()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>Example: 1536 gives "1.5 KB".</summary>
        public static string FormatBytesToString(long bytes)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double size = bytes;
            int unit = 0;
            while (size >= 1024 && unit < units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return size.ToString(unit == 0 ? "0" : "0.#", System.Globalization.CultureInfo.InvariantCulture) + " " + units[unit];
        }
    }
}
