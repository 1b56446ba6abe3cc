/*
 * Reads and writes settings as HID feature reports through the hardware service. The first byte of
 * a report is the feature id and the rest is the setting payload. SettingChanged is raised after
 * each successful read or write and carries that id.
 */
using System;
using System.Collections.Generic;
using Zalvazo.Branding.Mainstream.Models.Device;
using Zalvazo.Branding.Mainstream.Services.Hardware;

namespace Zalvazo.Branding.Mainstream.Services.Settings
{
   public class HidSettingAccess : ISettingsAccess
   {
      public event EventHandler<SettingChangedArgs> SettingChanged;
      private readonly IHidDpiHardwareService m_hardwareService;

      /// <summary>
      /// Only this parameterless constructor initializes the service it creates. An injected
      /// service is used as given.
      /// </summary>
      public HidSettingAccess() : this(new HidDpiHardwareService()) { m_hardwareService.Initialize(); }
      public HidSettingAccess(IHidDpiHardwareService hardwareService)
      {
         m_hardwareService = hardwareService;
      }

      public bool HardwareAvailable
      {
         get { return m_hardwareService.HidDevice != null; }
      }

      public void Read(IHidSetting setting)
      {
         // With no device attached, the setting falls back to factory defaults and no event is
         // raised.
         if (m_hardwareService.HidDevice == null)
         {
            setting.FactoryDefault();
            return;
         }

         byte[] reportDataBuffer = m_hardwareService.HidDevice.GetFeature(setting.FeatureId, 0);

         // The leading byte is removed before the payload is deserialized, matching the id byte
         // that Write prepends. Example: [id, 10, 20] becomes [10, 20].
         var reportValues = new List<byte>(reportDataBuffer);
         reportValues.RemoveAt(0);

         setting.Deserialize(reportValues.ToArray());

         if (SettingChanged != null)
            SettingChanged(this, new SettingChangedArgs(setting.FeatureId));
      }

      public void Write(IHidSetting setting)
      {
         m_hardwareService.HidDevice.SetFeature(
            KeyValuePairToSingleArray(setting.FeatureId, setting.Serialize()), 0);

         if (SettingChanged != null)
            SettingChanged(this, new SettingChangedArgs(setting.FeatureId));
      }

      public void SaveCurrentHardware()
      {
         m_hardwareService.HidDevice.SetFeature(new byte[] { 1, 1 });
      }

      private byte[] KeyValuePairToSingleArray(byte featureId, byte[] values)
      {
         // Example: feature id 5 with the values {10, 20} gives {5, 10, 20}.
         var list = new List<byte> { featureId };
         list.AddRange(values);

         return list.ToArray();
      }
   }
}
