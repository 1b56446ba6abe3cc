/*
 * Reads and writes HID settings, reports whether hardware is present, raises an event when a
 * setting changes, and can save the current hardware state.
 */
using System;
using Zalvazo.Branding.Mainstream.Models.Device;

namespace Zalvazo.Branding.Mainstream.Services.Settings
{
    public interface ISettingsAccess
    {
        bool HardwareAvailable { get; }
        void Read(IHidSetting setting);
        void Write(IHidSetting setting);
        event EventHandler<SettingChangedArgs> SettingChanged;
        void SaveCurrentHardware();
    }
}
