// Stand-in for the host's device library (Zalvazo.Devices.Sensors), written from this project's callers.
using System;

namespace Zalvazo.Devices.Sensors
{
    /// <summary>One DPI mode: X and Y resolution and whether the two are linked.</summary>
    public struct DpiValue
    {
        /// <summary>Bytes one value takes in a report: X and Y in dpiStep units (16 bits each, low byte first), then linked.</summary>
        public const int SerializedLength = 5;

        public DpiValue(ushort xAxis, ushort yAxis, bool linked)
        {
            XAxis = xAxis;
            YAxis = yAxis;
            Linked = linked;
        }

        public ushort XAxis { get; set; }
        public ushort YAxis { get; set; }
        public bool Linked { get; set; }

        public static void Serialize(ref byte[] data, int start, int dpiStep, DpiValue value)
        {
            if (data == null)
                data = new byte[start + SerializedLength];
            else if (data.Length < start + SerializedLength)
                Array.Resize(ref data, start + SerializedLength);

            int x = value.XAxis / dpiStep;
            int y = value.YAxis / dpiStep;
            data[start] = (byte)x;
            data[start + 1] = (byte)(x >> 8);
            data[start + 2] = (byte)y;
            data[start + 3] = (byte)(y >> 8);
            data[start + 4] = (byte)(value.Linked ? 1 : 0);
        }

        /// <summary>Reads a value written by Serialize; a report too short to hold one leaves the value as it was.</summary>
        public static void Deserialize(byte[] data, int start, int dpiStep, ref DpiValue value)
        {
            if (data == null || data.Length < start + SerializedLength)
                return;

            value.XAxis = (ushort)((data[start] | (data[start + 1] << 8)) * dpiStep);
            value.YAxis = (ushort)((data[start + 2] | (data[start + 3] << 8)) * dpiStep);
            value.Linked = data[start + 4] != 0;
        }
    }
}
