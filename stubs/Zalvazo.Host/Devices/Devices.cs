// Stand-in for the host's device library (Zalvazo.Devices), written from this project's callers.
// No real hardware is opened: devices live on a simulated bus that the host stand-in (or a test)
// connects and disconnects, and each keeps the feature reports written to it and counts its open handles.
using System;
using System.Collections.Generic;
using System.IO;

namespace Zalvazo.Devices
{
    /// <summary>A device interface on the simulated bus, found by its link name.</summary>
    public class Device
    {
        internal class Connection
        {
            internal Guid InterfaceGuid;
            internal string LinkName;
            internal uint Vid;
            internal uint Pid;
            internal int FeatureReportByteLength;
            internal readonly Dictionary<byte, byte[]> FeatureReports = new Dictionary<byte, byte[]>();
            internal string Profile = string.Empty;
            internal int OpenHandles;
        }

        internal static readonly Dictionary<string, Connection> s_bus = new Dictionary<string, Connection>(StringComparer.OrdinalIgnoreCase);

        internal readonly Connection m_connection;
        private bool m_open;

        internal Device(Connection connection)
        {
            m_connection = connection;
        }

        /// <summary>Opens the interface with this link name; throws when nothing with that name is connected.</summary>
        public Device(string linkName)
        {
            lock (s_bus)
            {
                if (linkName == null || !s_bus.TryGetValue(linkName, out m_connection))
                    throw new IOException("No device is connected at " + linkName);
                m_open = true;
                m_connection.OpenHandles++;
            }
        }

        public string LinkName { get { return m_connection.LinkName; } }
        public uint Vid { get { return m_connection.Vid; } }
        public uint Pid { get { return m_connection.Pid; } }
        /// <summary>How many handles opened by link name to this interface are not closed yet.</summary>
        public int OpenHandles { get { return m_connection.OpenHandles; } }

        public void Close()
        {
            lock (s_bus)
            {
                if (m_open)
                    m_connection.OpenHandles--;
                m_open = false;
            }
        }
    }

    public class DpiDevice : Device
    {
        public DpiDevice(string linkName) : base(linkName) { }
    }

    public class TorontoDevice : Device, IDisposable
    {
        public TorontoDevice(string linkName) : base(linkName) { }

        /// <summary>The profile file the device runs (empty for none), as the host last wrote it.</summary>
        public string Profile
        {
            get { return m_connection.Profile; }
            set { m_connection.Profile = value ?? string.Empty; }
        }

        public bool IsProfileActive { get { return Profile.Length > 0; } }

        public void Dispose()
        {
            Close();
        }
    }

    public class HidCapabilities
    {
        public int FeatureReportByteLength { get; internal set; }
    }

    public class HidDevice : Device
    {
        public static readonly Guid InterfaceGuid = new Guid("4d1e55b2-f16f-11cf-88cb-001111000030");

        public HidDevice(string linkName) : base(linkName)
        {
            Capabilities = new HidCapabilities { FeatureReportByteLength = m_connection.FeatureReportByteLength };
        }

        public HidCapabilities Capabilities { get; private set; }

        /// <summary>Returns the report buffer: the report id, then the bytes last written for it.</summary>
        public byte[] GetFeature(byte reportId, int timeout)
        {
            byte[] report = new byte[Math.Max(1, Capabilities.FeatureReportByteLength)];
            byte[] stored;
            lock (m_connection.FeatureReports)
            {
                if (m_connection.FeatureReports.TryGetValue(reportId, out stored))
                    Array.Copy(stored, report, Math.Min(stored.Length, report.Length));
            }
            report[0] = reportId;
            return report;
        }

        /// <summary>Keeps the report under its id, the first byte of the data.</summary>
        public void SetFeature(byte[] data, int timeout = 0)
        {
            lock (m_connection.FeatureReports)
                m_connection.FeatureReports[data[0]] = (byte[])data.Clone();
        }
    }

    /// <summary>The interfaces of one kind that are connected now.</summary>
    public class DeviceList
    {
        private readonly Guid m_interfaceGuid;

        public DeviceList(Guid interfaceGuid)
        {
            m_interfaceGuid = interfaceGuid;
            Devices = new List<Device>();
        }

        public List<Device> Devices { get; private set; }

        public void EnumerateExistingDevices()
        {
            Devices.Clear();
            lock (Device.s_bus)
            {
                foreach (Device.Connection connection in Device.s_bus.Values)
                    if (connection.InterfaceGuid == m_interfaceGuid)
                        Devices.Add(new Device(connection));
            }
        }

        /// <summary>Plugs a simulated interface into the bus (the host stand-in's side of a device arriving).</summary>
        public static void Connect(Guid interfaceGuid, string linkName, uint vid, uint pid, int featureReportByteLength)
        {
            lock (Device.s_bus)
                Device.s_bus[linkName] = new Device.Connection { InterfaceGuid = interfaceGuid, LinkName = linkName, Vid = vid, Pid = pid, FeatureReportByteLength = featureReportByteLength };
        }

        /// <summary>Pulls a simulated interface out of the bus.</summary>
        public static void Disconnect(string linkName)
        {
            lock (Device.s_bus)
                Device.s_bus.Remove(linkName);
        }
    }
}
