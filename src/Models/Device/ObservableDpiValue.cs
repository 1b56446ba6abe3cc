/*
 * Bindable X/Y DPI pair with a Linked flag. While Linked is true, a change to XValue, or turning
 * Linked on, copies X into Y. Serialization goes through the DpiValue helper at a given offset and
 * step.
 */
using Zalvazo.Devices.Sensors;
using Zalvazo.WPF_ControlLib.MVVM;

namespace Zalvazo.Branding.Mainstream.Models.Device
{
   public class ObservableDpiValue : BindableBase
   {
      private ushort m_x;
      public ushort XValue
      {
         get { return m_x; }
         set { Set(() => XValue, ref m_x, value); }
      }

      private ushort m_y;
      public ushort YValue
      {
         get { return m_y; }
         set { Set(() => YValue, ref m_y, value); }
      }

      private bool m_linked;
      public bool Linked
      {
         get { return m_linked; }
         set { Set(() => Linked, ref m_linked, value); }
      }

      public ObservableDpiValue() : this(500, 500, false) {}

      public ObservableDpiValue(DpiValue orig)
      {
         m_x = orig.XAxis;
         m_y = orig.YAxis;
         m_linked = orig.Linked;
      }

      public ObservableDpiValue(ushort x, ushort y, bool linked)
      {
         m_x = x;
         m_y = y;
         m_linked = linked;
      }

      public void Serialize(ref byte[] data, int start, int dpiStep)
      {
         DpiValue.Serialize(ref data, start, dpiStep, new DpiValue(XValue, YValue, Linked));
      }

      public void Deserialize(byte[] data, int start, int dpiStep)
      {
         // This instance is passed by ref, and whatever DpiValue.Deserialize leaves in it is
         // copied out below.
         DpiValue valueContainer = new DpiValue(800, 800, true);
         DpiValue.Deserialize(data, start, dpiStep, ref valueContainer);
         // Order matters: if the object is already linked, setting X first copies it into Y, and
         // then YValue is overwritten with the stored Y. Setting Linked last re-applies the link
         // when the stored value is linked.
         XValue = valueContainer.XAxis;
         YValue = valueContainer.YAxis;
         Linked = valueContainer.Linked;
      }

      protected override void OnPropertyChanged(string propertyName)
      {
         base.OnPropertyChanged(propertyName);
         // The YValue assignment raises its own notification, which this switch ignores, so the
         // sync does not recurse. Constructors bypass this, so a linked instance built with
         // different X and Y keeps them until X or Linked changes.
         switch (propertyName)
         {
            case "XValue":
            case "Linked":
               if (Linked)
                  YValue = XValue;
               break;
         }
      }
   }
}
