// Stand-in for the host program: places the device page - one of each device control that nothing
// in the plug-in creates - and sets each up as the host does for a mouse.
using System.Collections.Generic;
using System.Windows;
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
            AddPage(view, "Device", new ScrollViewer { Content = page });
            // On a page of its own: its DPI controls share the radio group name of the page's DpiControl.
            AddPage(view, "Test", new Test());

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

            Rotax rotax = new Rotax { Minimum = -30, Maximum = 30, MinimumText = "-30" + Rotax.DEGREE_SYMBOL, MaximumText = "30" + Rotax.DEGREE_SYMBOL, TickFrequency = 5, Backdrop = Rotax.DegreeBackgorunds._30Degrees, Value = 0 };
            page.Children.Add(rotax);

            MouseAxesSensitivity sensitivity = new MouseAxesSensitivity { XAxisMinimum = 1, XAxisMaximum = 20, YAxisMinimum = 1, YAxisMaximum = 20 };
            sensitivity.XAxisValue = 10;
            sensitivity.YAxisValue = 10;
            page.Children.Add(sensitivity);

            // The combos are filled when their template is applied, so the selections follow on the
            // first Loaded; Loaded comes again each time the tab is shown.
            MouseAxisAssignment axes = new MouseAxisAssignment();
            ACPanAssignment pan = new ACPanAssignment();
            for (ushort id = 1; id <= 3; ++id)
            {
                axes.AddXAxisItem(id, "Axis " + id);
                axes.AddYAxisItem(id, "Axis " + id);
                pan.AddScrollLeftItem(id, "Action " + id);
                pan.AddScrollRightItem(id, "Action " + id);
            }
            RoutedEventHandler selectOnce = null;
            selectOnce = delegate
            {
                page.Loaded -= selectOnce;
                axes.SelectedXAxisId = 1;
                axes.SelectedYAxisId = 2;
                pan.ScrollLeftId = 1;
                pan.ScrollRightId = 2;
            };
            page.Loaded += selectOnce;
            page.Children.Add(axes);
            page.Children.Add(pan);

            // The profile's shifts; the modes combo reads them when profile data arrives.
            page.Children.Add(new ModesComboBox());
            for (int shift = 1; shift <= 3; ++shift)
                ProfileParts.Instance.ShiftList.Add(new BraveRia.Schema.SD.Shift { Name = "Mode " + shift });
            EventsInstance.Events.NewProfileData.Broadcast(new NewProfileDataArgs());

            // Sensor: lift-off height per sensor, damping, angle snap, precision aim, poll rate.
            LiftHeightWithSlider lift = new LiftHeightWithSlider { DistanceMultiplier = 2 };
            lift.Slider.Maximum = 5;
            lift.Slider.Title = "Lift-off height";
            lift.Value = 2;
            page.Children.Add(lift);
            page.Children.Add(new LiftHeight_PLN2036 { Value = Zalvazo.Devices.Sensors.PLN2036.LiftHeight.Distance.THREE_POINT_FIVE_MM });
            page.Children.Add(new LiftHeight_PMW3310 { Minimum = 1, Maximum = 5, MinimumText = "1 mm", MaximumText = "5 mm", DistanceMultiplier = 2, IsCalibrated = true, Value = 2 });
            LiftHeight_PMW3360 pmw3360 = new LiftHeight_PMW3360 { Value = Zalvazo.Devices.Sensors.PMW3360.LiftHeight.Distance.Distance2 };
            pmw3360.SetCALIBRATState(LiftHeight_PMW3360.CALIBRATState.CALIBRATED);
            page.Children.Add(pmw3360);
            LiftHeight_PMW3389 pmw3389 = new LiftHeight_PMW3389 { Value = Zalvazo.Devices.Sensors.PMW3389.LiftHeight.Distance.Distance1 };
            pmw3389.SetCALIBRATState(LiftHeight_PMW3389.CALIBRATState.CALIBRATING);
            page.Children.Add(pmw3389);
            SensorDamping damping = new SensorDamping { Value = Zalvazo.Devices.Sensors.SensorDamping.DampingLevel.Low };
            damping.ApplyLocalizationStrings();
            page.Children.Add(damping);
            AngleSnap angleSnap = new AngleSnap { IsAngleSnapOn = false };
            angleSnap.ApplyLocalizationStrings();
            page.Children.Add(angleSnap);
            page.Children.Add(new PrecisionAim { TitleLocalization = "PrecisionAim", Value = 30 });
            page.Children.Add(new PollRate { Value = Zalvazo.Devices.Sensors.PollRate.Hz.Int1000 });

            // Power: battery with time left, power consumption, LED sleep timer, a general timer.
            BatteryWithTime battery = new BatteryWithTime { Percentage = 70, MinutesLeft = 1501, ShowingTime = true };
            battery.ApplyLocalizationStrings();
            page.Children.Add(battery);
            PowerConsumption power = new PowerConsumption { Value = Zalvazo.Devices.Sensors.PowerConsumption.PowerLevel.Medium };
            power.ApplyLocalizationStrings();
            page.Children.Add(power);
            page.Children.Add(new LedSleepTimer { MaximumTimeout = 300, Value = 60 });
            page.Children.Add(new AdjustableTimer { Title = "Timer", MaximumTimeout = 600, TickFrequency = 60, Value = 125 });

            // Colour: the chip shows the colour applied in the picker; clicking it loads the picker.
            ColourBarButton colourButton = new ColourBarButton { HorizontalAlignment = HorizontalAlignment.Left };
            ColourPicker picker = new ColourPicker();
            picker.Loaded += delegate { picker.Colour = colourButton.Colour; };
            picker.Apply += (sender, e) => colourButton.Colour = e.Colour;
            picker.Cancel += delegate { picker.Colour = colourButton.Colour; };
            colourButton.Click += delegate { picker.Colour = colourButton.Colour; };
            page.Children.Add(colourButton);
            page.Children.Add(picker);

            // Page pips.
            page.Children.Add(new PagePips { Count = 5, Selected = 1, PipMargin = new Thickness(2) });
            page.Children.Add(new PagePipsWithArrows { Count = 5, Selected = 1 });
        }
    }
}
