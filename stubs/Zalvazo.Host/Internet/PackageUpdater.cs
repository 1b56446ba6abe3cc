// Stand-in for the host's internet library (Zalvazo.Internet), written from this project's callers.
// The update data is plain text, one package a line:
//   VID,PID,PACKAGE_TYPE,VERSION,DOWNLOAD_URL      e.g. 0x1234,0x5678,SOFTWARE_INSTALL_64BIT,2.1.0.0,https://host/setup.exe
// VID and PID are hexadecimal; blank lines and lines starting with # are skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Zalvazo.Internet
{
    public static class PackageUpdater
    {
        public enum PackageType
        {
            UNKNOWN,
            DRIVER_INSTALL_32BIT,
            DRIVER_INSTALL_64BIT,
            SOFTWARE_INSTALL_32BIT,
            SOFTWARE_INSTALL_64BIT
        }

        /// <summary>Reads the package lines at the address (a path or a URL); null when it can't be read.</summary>
        public static List<string> ReadUpdatePackageData(string dataUrl)
        {
            try
            {
                Uri uri = new Uri(dataUrl, UriKind.RelativeOrAbsolute);
                if (!uri.IsAbsoluteUri)
                    uri = new Uri(Path.GetFullPath(dataUrl));

                List<string> lines = new List<string>();
                using (StreamReader reader = new StreamReader(Downloader.OpenRead(uri)))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        line = line.Trim();
                        if (line.Length > 0 && !line.StartsWith("#"))
                            lines.Add(line);
                    }
                }
                return lines;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the newest package for the device and type that is newer than currentVersion and returns
        /// its download address; newVersion is null (and so is the result) when there is none.
        /// </summary>
        public static Uri CheckForNewerVersion(uint vid, uint pid, Version currentVersion, PackageType type, List<string> data, out Version newVersion)
        {
            newVersion = null;
            Uri download = null;
            if (data == null)
                return null;

            foreach (string line in data)
            {
                string[] fields = line.Split(',');
                if (fields.Length != 5)
                    continue;

                uint lineVid, linePid;
                PackageType lineType;
                Version lineVersion;
                Uri lineUri;
                if (!TryParseHex(fields[0], out lineVid) || !TryParseHex(fields[1], out linePid) ||
                    !Enum.TryParse(fields[2].Trim(), true, out lineType) ||
                    !Version.TryParse(fields[3].Trim(), out lineVersion) ||
                    !Uri.TryCreate(fields[4].Trim(), UriKind.Absolute, out lineUri))
                    continue;

                if (lineVid != vid || linePid != pid || lineType != type)
                    continue;
                if (currentVersion != null && lineVersion <= currentVersion)
                    continue;
                if (newVersion != null && lineVersion <= newVersion)
                    continue;

                newVersion = lineVersion;
                download = lineUri;
            }
            return download;
        }

        private static bool TryParseHex(string text, out uint value)
        {
            text = text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                text = text.Substring(2);
            return uint.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
        }
    }
}
