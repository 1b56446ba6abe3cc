/*
 * Contract for one named settings entry: apply and reset commands, device availability, a factory
 * reset, and a refresh of its latest values.
 */
using Zalvazo.WPF_ControlLib.MVVM;

namespace Zalvazo.Branding.Mainstream.ViewModels
{
    public interface ISettingItemViewModel
    {
        bool DeviceAvailable { get; }
        string Name { get; }
        DelegateCommand Apply { get; }
        DelegateCommand Reset { get; }
        void ResetToFactoryDefaults();
        void GetLatestValues();
    }
}
