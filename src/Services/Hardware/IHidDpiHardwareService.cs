/*
 * Extends the hardware service with separate DPI and HID device handles.
 */
using Zalvazo.Devices;

namespace Zalvazo.Branding.Mainstream.Services.Hardware
{
    public interface IHidDpiHardwareService : IHardwareService
    {
        DpiDevice DpiDevice { get; }
        HidDevice HidDevice { get; }
    }
}
