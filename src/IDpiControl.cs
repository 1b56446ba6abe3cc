/*
 * Contract for a component holding an array of DPI values that raises events when a value or the
 * DPI mode changes.
 */
using System;
using Zalvazo.Devices.Sensors;

namespace Zalvazo.Branding.Mainstream
{
    public interface IDpiControl
    {
        event EventHandler<DpiEventArgs> DpiChanged;
        event EventHandler DpiModeChanged;
        DpiValue[] DpiValues { get; }
        void SetValues(DpiValue[] values);
    }
}
