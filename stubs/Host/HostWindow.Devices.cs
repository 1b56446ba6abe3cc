// Stand-in for the host program: places the device page - one of each device control that nothing
// in the plug-in creates - and sets each up as the host does for a mouse.
using System.Collections.Generic;
using System.Windows.Controls;
using Zalvazo.Branding.Mainstream;
using Zalvazo.Branding.Mainstream.Components.DpiMultiply;
using Zalvazo.Branding.Mainstream.Models.Device;
using Zalvazo.Branding.Mainstream.Pages.Programming;
using Zalvazo.CustomArgs;
using Zalvazo.ProfileControl;
using Zalvazo.ProfileEvents;

namespace Host
{
    public partial class HostWindow
    {
        partial void AddDevicePage(Mainstream view)
        {
            StackPanel page = new StackPanel();
            view.AddPage(int.MaxValue).Content = new ScrollViewer { Content = page };

            // DPI: four modes, 200 to 8200 in steps of 50.
            DpiControl dpi = new DpiControl { DpiModes = 4, DpiStep = 50, DpiMinimum = 200, DpiMaximum = 8200 };
            DpiMultiplyControl multiply = new DpiMultiplyControl();
            List<MultipliedDpiValueContainer> multiplied = new List<MultipliedDpiValueContainer>();
            for (uint mode = 1; mode <= dpi.DpiModes; ++mode)
            {
                dpi.SetDpiValue(new DpiValues(400 * mode, 400 * mode, mode % 2 == 1), mode);
                multiplied.Add(new MultipliedDpiValueContainer(new ObservableDpiValue((ushort)(400 * mode), (ushort)(400 * mode), true),
                    new ObservableDpiValue((ushort)(800 * mode), (ushort)(800 * mode), true), (ushort)mode));
            }
            dpi.DpiMode = 1;
            multiply.MultipliedDpiValues = multiplied;
            page.Children.Add(dpi);
            page.Children.Add(multiply);
            page.Children.Add(new Test());

            Rotax rotax = new Rotax { Minimum = -30, Maximum = 30, MinimumText = "-30" + Rotax.DEGREE_SYMBOL, MaximumText = "30" + Rotax.DEGREE_SYMBOL, TickFrequency = 5, Backdrop = Rotax.DegreeBackgorunds._30Degrees, Value = 0 };
            page.Children.Add(rotax);

            MouseAxesSensitivity sensitivity = new MouseAxesSensitivity { XAxisMinimum = 1, XAxisMaximum = 20, YAxisMinimum = 1, YAxisMaximum = 20 };
            sensitivity.XAxisValue = 10;
            sensitivity.YAxisValue = 10;
            page.Children.Add(sensitivity);

            // The combos are filled when their template is applied, so the selections follow on Loaded.
            MouseAxisAssignment axes = new MouseAxisAssignment();
            ACPanAssignment pan = new ACPanAssignment();
            for (ushort id = 1; id <= 3; ++id)
            {
                axes.AddXAxisItem(id, "Axis " + id);
                axes.AddYAxisItem(id, "Axis " + id);
                pan.AddScrollLeftItem(id, "Action " + id);
                pan.AddScrollRightItem(id, "Action " + id);
            }
            axes.Loaded += delegate { axes.SelectedXAxisId = 1; axes.SelectedYAxisId = 2; };
            pan.Loaded += delegate { pan.ScrollLeftId = 1; pan.ScrollRightId = 2; };
            page.Children.Add(axes);
            page.Children.Add(pan);

            // The profile's shifts; the modes combo reads them when profile data arrives.
            page.Children.Add(new ModesComboBox());
            for (int shift = 1; shift <= 3; ++shift)
                ProfileParts.Instance.ShiftList.Add(new BraveRia.Schema.SD.Shift { Name = "Mode " + shift });
            EventsInstance.Events.NewProfileData.Broadcast(new NewProfileDataArgs());
        }
    }
}
