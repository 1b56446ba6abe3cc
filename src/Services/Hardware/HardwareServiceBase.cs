/*
 * Abstract base that holds one device and raises HardwareChanged with null event args whenever the
 * protected setter stores a different device. Subclasses supply the initialize, uninitialize and
 * save steps.
 */
using System;
using Zalvazo.Devices;

namespace Zalvazo.Branding.Mainstream.Services.Hardware
{
   public abstract class HardwareServiceBase<TDevice> where TDevice : Device
   {
      public event EventHandler HardwareChanged;

      private TDevice m_device;
      public TDevice Device
      {
         get { return m_device; }
         protected set
         {
            if (m_device == value)
               return;

            m_device = value;

            if (HardwareChanged != null)
               HardwareChanged(this, null);
         }
      }

      public abstract void Initialize();
      public abstract void Uninitialize();

      public abstract int SaveToDevice();

   }
}
