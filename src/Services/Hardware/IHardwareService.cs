/*
 * Hardware access with explicit Initialize and Uninitialize calls, exposing a device and an event
 * raised when the hardware changes.
 */
using System;
using Zalvazo.Devices;

namespace Zalvazo.Branding.Mainstream.Services.Hardware
{
    public interface IHardwareService
    {
        event EventHandler HardwareChanged;
        TorontoDevice TorontoDevice { get; }
        void Initialize();
        void Uninitialize();
    }
}
