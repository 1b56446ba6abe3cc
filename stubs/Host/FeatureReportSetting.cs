// Stand-in for a setting item the host program hands to the settings page, written from this
// project's callers: one byte value kept in one HID feature report, read and written through the
// plug-in's ISettingsAccess.
using Zalvazo.Branding.Mainstream.Models.Device;
using Zalvazo.Branding.Mainstream.Services.Settings;
using Zalvazo.Branding.Mainstream.ViewModels;
using Zalvazo.WPF_ControlLib.MVVM;

namespace Host
{
    public class FeatureReportSetting : SettingItemViewModelBase, IHidSetting
    {
        private readonly ISettingsAccess m_access;
        private readonly byte m_factoryValue;
        private byte m_value;

        public FeatureReportSetting(string name, byte featureId, byte factoryValue, ISettingsAccess access)
        {
            Name = name;
            FeatureId = featureId;
            m_factoryValue = factoryValue;
            m_access = access;
            // Both need the device; RaiseCanExecuteOnCommands has them checked again.
            Apply = new DelegateCommand(a => m_access.Write(this), a => DeviceAvailable);
            Reset = new DelegateCommand(a => GetLatestValues(), a => DeviceAvailable);
            GetLatestValues();
        }

        public byte FeatureId { get; private set; }

        public byte Value
        {
            get { return m_value; }
            set { Set(() => Value, ref m_value, value); }
        }

        public override bool DeviceAvailable
        {
            get { return m_access.HardwareAvailable; }
        }

        /// <summary>Back to the factory value, written to the device when there is one.</summary>
        public override void ResetToFactoryDefaults()
        {
            FactoryDefault();
            if (DeviceAvailable)
                m_access.Write(this);
        }

        /// <summary>Reads the value from the device (the factory value without one).</summary>
        public override void GetLatestValues()
        {
            m_access.Read(this);
            OnPropertyChanged("DeviceAvailable");
            RaiseCanExecuteOnCommands();
        }

        public void FactoryDefault()
        {
            Value = m_factoryValue;
        }

        public byte[] Serialize()
        {
            return new byte[] { Value };
        }

        public void Deserialize(byte[] bytes)
        {
            Value = bytes[0];
        }
    }
}
