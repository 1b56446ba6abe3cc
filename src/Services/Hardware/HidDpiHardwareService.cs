using System;
using System.Globalization;
using Zalvazo.CustomArgs;
using Zalvazo.DeviceSeeds;
using Zalvazo.Devices;
using Zalvazo.Interfaces;
using Zalvazo.ProfileEvents;

namespace Zalvazo.Branding.Mainstream.Services.Hardware
{
   /// <summary>
   /// Tracks the plugged-in device through three handles: DPI, HID and Toronto.
   /// </summary>
   public class HidDpiHardwareService : IHidDpiHardwareService, IHardwareService
   {
      public HidDpiHardwareService() { }

      public event EventHandler HardwareChanged;
      
      public DpiDevice DpiDevice { get; private set; }
      public HidDevice HidDevice { get; private set; }
      public TorontoDevice TorontoDevice { get; private set; }

      #region Public Methods

      public void Initialize()
      {
         // Device changes are handled only after Initialize; until then all handles stay null.
         EventsInstance.Events.DeviceChanged.Register(Event_HardwareChanged);
      }

      public void Uninitialize()
      {
         // Unregisters first so no update can reopen devices while they are being closed.
         EventsInstance.Events.DeviceChanged.Unregister(Event_HardwareChanged);

         if(HidDevice != null)
         {
            HidDevice.Close();
            HidDevice = null;
         }

         if(TorontoDevice != null)
         {
            TorontoDevice.Close();
            TorontoDevice = null;
         }

         if(DpiDevice != null)
         {
            DpiDevice.Close();
            DpiDevice = null;
         }
      }

      #endregion Public Methods

      #region Private Methods

      /// <summary>
      /// Update our DPI, HID, and Toronto devices
      /// </summary>
      private void UpdateDevices()
      {
         bool hardwareWasChanged = false;

         if(Seeds.Instance.CurSeedPluggedIn)
         {
            try
            {
               // The new DpiDevice is opened on every call and closed again when the existing one is
               // kept. A constructor failure ends in the catch.
               DpiDevice newDpiDevice = new DpiDevice(Seeds.Instance.PluggedInSeed.LinkName);

               // If we didn't previously have DeviceManager.DpiDevice.
               if (DpiDevice == null)
               {
                  DpiDevice = newDpiDevice;
                  hardwareWasChanged = true;
               }
               // If our stored DeviceManager.DpiDevice.LinkName doesn't match the plugged in device's.
               else if (String.Compare(DpiDevice.LinkName, Seeds.Instance.PluggedInSeed.LinkName, true,
                  CultureInfo.InvariantCulture) != 0)
               {
                  DpiDevice.Close();
                  DpiDevice = newDpiDevice;
                  hardwareWasChanged = true;
               }
               else
               {
                  newDpiDevice.Close();
               }
            }
            catch
            {
               // When opening fails, the device counts as removed and change handling runs.
               if (DpiDevice != null)
               {
                  DpiDevice.Close();
               }
               DpiDevice = null;
               hardwareWasChanged = true;
            }
         }
         else
         {
            // If we previously had Device Manager DPI device but not anymore.
            if (DpiDevice != null)
            {
               DpiDevice.Close();
            }
            DpiDevice = null;
            // With no seed plugged in, this branch always reports a change, even when DpiDevice
            // was already null.
            hardwareWasChanged = true;
         }

         if (hardwareWasChanged)
         {
            // HID and Toronto are rebuilt only on a change, and always from the current DpiDevice,
            // so all three stay consistent. The handles they replace are closed first.
            if (HidDevice != null)
            {
               HidDevice.Close();
            }
            if (TorontoDevice != null)
            {
               TorontoDevice.Close();
            }
            HidDevice = ConvertToHidDevice(DpiDevice);
            try
            {
               TorontoDevice = (DpiDevice == null) ? null : new TorontoDevice(DpiDevice.LinkName);
            }
            catch
            {
               TorontoDevice = null;
            }

            // Copies the handler first so a concurrent unsubscribe cannot leave it null between
            // the test and the call.
            EventHandler tmpEvent = HardwareChanged;
            if (tmpEvent != null)
            {
               tmpEvent(this, null);
            }
         }
      }

      /// <summary>
      /// Create an HID device from DeviceManager DPI device. We can't use list of HID only devices because their link does not
      /// have io control code for setting the features (because they don't need it probably).
      /// </summary>
      /// <param name="dpiDevice"></param>
      /// <returns></returns>
      private HidDevice ConvertToHidDevice(DpiDevice dpiDevice)
      {
         HidDevice hidDevice = null;
         if(dpiDevice == null)
         {
            return null;
         }

         DeviceList hidList = new DeviceList(HidDevice.InterfaceGuid);
         hidList.EnumerateExistingDevices();

         // Matches on VID and PID. If several match with feature reports, the last one is used.
         foreach(Device device in hidList.Devices)
         {
            if(device.Vid != dpiDevice.Vid)
               continue;
            if(device.Pid != dpiDevice.Pid)
               continue;

            try
            {
               HidDevice newDevice = new HidDevice(device.LinkName);
               // Only interfaces that have feature reports are usable for reading and writing
               // settings.
               if(newDevice.Capabilities.FeatureReportByteLength > 0)
               {
                  if(hidDevice != null)
                  {
                     hidDevice.Close();
                  }
                  hidDevice = newDevice;
               }
               else
               {
                  newDevice.Close();
               }
            }
            catch
            {
            }
         }
         GC.Collect();

         return hidDevice;
      }

      #endregion Private Methods

      #region Event Handlers

      private void Event_HardwareChanged(DeviceChangedArgs argument)
      {
         UpdateDevices();
      }
      #endregion Event Handlers
   }
}
