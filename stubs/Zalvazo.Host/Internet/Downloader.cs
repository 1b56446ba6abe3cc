// Stand-in for the host's internet library (Zalvazo.Internet), written from this project's callers.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace Zalvazo.Internet
{
    /// <summary>Copies a file from an address (http, https or file) to disk on a background thread.</summary>
    public class Downloader
    {
        public event EventHandler DownloadProgress;

        public object Tag { get; set; }
        public bool StopDownload { get; set; }
        public long BytesDownloded { get; private set; }
        public bool DownloadSuccess { get; private set; }

        public void AsyncDownload(Uri source, string destination, EventHandler finished)
        {
            StopDownload = false;
            BytesDownloded = 0;
            DownloadSuccess = false;

            Thread thread = new Thread(() =>
            {
                try
                {
                    using (Stream input = OpenRead(source))
                    using (Stream output = System.IO.File.Create(destination))
                    {
                        byte[] buffer = new byte[64 * 1024];
                        int read;
                        while (!StopDownload && (read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, read);
                            BytesDownloded += read;
                            if (DownloadProgress != null)
                                DownloadProgress(this, EventArgs.Empty);
                        }
                    }
                    DownloadSuccess = !StopDownload;
                }
                catch (Exception)
                {
                    DownloadSuccess = false;
                }

                if (finished != null)
                    finished(this, EventArgs.Empty);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        internal static Stream OpenRead(Uri source)
        {
            if (source.IsFile)
                return System.IO.File.OpenRead(source.LocalPath);

            HttpClient client = new HttpClient();
            return client.GetStreamAsync(source).GetAwaiter().GetResult();
        }
    }
}
