// Stand-in for the host's internet library (Zalvazo.Internet), written from this project's callers.
using System;
using System.Diagnostics;
using System.Net.Http;

namespace Zalvazo.Internet
{
    public static class Url
    {
        /// <summary>True when the address answers a request with a success status (a file address: when the file or folder exists).</summary>
        public static bool Exists(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                    return System.IO.File.Exists(uri.LocalPath) || System.IO.Directory.Exists(uri.LocalPath);

                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Head, uri)))
                    return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Opens the address with the shell's default handler.</summary>
        public static void Launch(string url, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(url) { UseShellExecute = true };
            if (arguments != null)
                info.Arguments = arguments;
            Process.Start(info);
        }
    }
}
