using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for PrecisionAim.xaml
    /// </summary>
    public partial class PrecisionAim : UserControl
    {
        #region Private Members

        /// <summary>
        /// Starts at -1, which differs from 100 minus any slider value up to 100, so the first
        /// UpdateUi always writes the label.
        /// </summary>
        private short m_oldSliderValue = -1;

        /// <summary>
        /// Milliseconds per animation unit. One cycle is step 1 from 0 to 225, step 2 from 225 to
        /// 675 and step 3 from 675 to 900.
        /// </summary>
        private const int AnimationSpeed = 225;
        private Thickness m_crosshairThickness_Step1 = new Thickness(0);
        private Thickness m_crosshairThickness_Step2 = new Thickness(0);
        /// <summary>
        /// Only Left is ever changed on steps 1 and 2. Step 3 stays at zero, so every cycle ends
        /// with the crosshair back at its unshifted position.
        /// </summary>
        private Thickness m_crosshairThickness_Step3 = new Thickness(0);
        private ThicknessAnimation m_animCrosshair_Step1;
        private ThicknessAnimation m_animCrosshair_Step2;
        private ThicknessAnimation m_animCrosshair_Step3;
        private Storyboard m_animCrosshair;

        private string m_titleLocalization = "PrecisionAim";

        #endregion Private Members

        #region Public Events

        /// <summary>
        /// This event is sent when the precision slider's value is changed
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion Public Events

        #region Public Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public PrecisionAim()
        {
            InitializeComponent();
        }

        #endregion Instance constructors

        #region Public Properties

        /// <summary>
        /// This property gets and sets the title visibility of the header text
        /// </summary>
        [DisplayName("Title Visibility")]
        [Category("Precision Aim")]
        [Description("Tells the control how to show the title.")]
        public System.Windows.Visibility TitleVisibility
        {
            get
            {
                return w_title.Visibility;
            }
            set
            {
                w_title.Visibility = value;
            }
        }

        /// <summary>
        /// This property gets and sets the current value of the precision aim slider
        /// </summary>
        public uint Value
        {
            get
            {
                return (uint)w_precisionSlider.Value;
            }
            set
            {
                // No event suppression here: setting Value in code also raises ValueChanged
                // through the slider handler.
                w_precisionSlider.Value = value;
            }
        }

        /// <summary>
        /// This property sets the localization strings
        /// </summary>
        public string TitleLocalization
        {
            set
            {
                m_titleLocalization = value;
                // The key is stored because ApplyLocalizationStrings reuses it for the slider
                // title. Only the header is updated here.
                w_title.Content = Zalvazo.Localization.Language.GetString(m_titleLocalization);
            }
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Apply the localization strings
        /// </summary>
        public void ApplyLocalizationStrings()
        {
            w_precisionSlider.Title = Zalvazo.Localization.Language.GetString(m_titleLocalization);
            w_precisionSlider.MinimumText = Pr0fileEditorForms.Localize.Min;
            w_precisionSlider.MaximumText = Pr0fileEditorForms.Localize.Max;
        }

        #endregion Public Methods

        #region Public Overrides

        /// <summary>
        /// OnApplyTemplate gets called when the UI is constructed - do any UI setup or initialization steps here.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Setup the Crosshair animations.
            m_animCrosshair_Step1 = new ThicknessAnimation();
            m_animCrosshair_Step2 = new ThicknessAnimation();
            m_animCrosshair_Step3 = new ThicknessAnimation();
            m_animCrosshair = new Storyboard();

            // Step 1
            m_animCrosshair_Step1.Duration = new Duration(TimeSpan.FromMilliseconds(AnimationSpeed));
            // Stop releases the animated margin after each cycle. Because step 3 ends at zero,
            // releasing it causes no visible jump.
            m_animCrosshair.FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop;
            // Targets are set by name, which is resolved when the storyboard is begun against this
            // control.
            Storyboard.SetTargetName(m_animCrosshair_Step1, w_precisionCrosshair.Name);
            Storyboard.SetTargetProperty(m_animCrosshair_Step1, new PropertyPath(System.Windows.FrameworkElement.MarginProperty));

            // Step 2
            m_animCrosshair_Step2.BeginTime = TimeSpan.FromMilliseconds( AnimationSpeed );
            // Step 2 travels twice the distance, from +L to -L, so twice the duration keeps the
            // speed equal to step 1.
            m_animCrosshair_Step2.Duration = new Duration(TimeSpan.FromMilliseconds(AnimationSpeed * 2));
            m_animCrosshair.FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop;
            Storyboard.SetTargetName(m_animCrosshair_Step2, w_precisionCrosshair.Name);
            Storyboard.SetTargetProperty(m_animCrosshair_Step2, new PropertyPath(System.Windows.FrameworkElement.MarginProperty));

            // Step 3
            m_animCrosshair_Step3.BeginTime = TimeSpan.FromMilliseconds(AnimationSpeed * 3);
            // Starts at 3 * 225 = 675 ms, exactly where step 2 ends (225 + 450).
            m_animCrosshair_Step3.Duration = new Duration(TimeSpan.FromMilliseconds(AnimationSpeed));
            m_animCrosshair.FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop;
            Storyboard.SetTargetName(m_animCrosshair_Step3, w_precisionCrosshair.Name);
            Storyboard.SetTargetProperty(m_animCrosshair_Step3, new PropertyPath(System.Windows.FrameworkElement.MarginProperty));

            // Setup the Crosshair master animation.
            m_animCrosshair.Children.Add(m_animCrosshair_Step1);
            m_animCrosshair.Children.Add(m_animCrosshair_Step2);
            m_animCrosshair.Children.Add(m_animCrosshair_Step3);
            // Rerunning on completion makes the animation loop forever. Each cycle reads the
            // slider value and sizes again, so changes appear from the next cycle on.
            m_animCrosshair.Completed += Event_AnimCrosshair_Completed;

            // Get notified when the slider changes value.
            w_precisionSlider.Slider.ValueChanged +=  Event_PrecisionSlider_ValueChanged ;

            // Before layout has run, ActualWidth is 0, so the first cycle can have no sideways
            // movement. Later cycles pick up the real widths.
            RunCrosshairAnimation();

            // Localize our strings
            ApplyLocalizationStrings();

            // Update the UI
            UpdateUi();
        }

        #endregion Public Overrides

        #region Private Methods

        /// <summary>
        /// Updates the aiming info text with the current value of the slider
        /// </summary>
        private void UpdateUi()
        {
            // The label shows the inverse of the slider: a slider value of 30 displays "70%".
            short sliderValue = (short)(100 - (short)w_precisionSlider.Value);

            // The label is only rewritten when the displayed number changes.
            if (sliderValue != m_oldSliderValue)
            {
                w_precisionLabel.Content = sliderValue + "%";
                m_oldSliderValue = sliderValue;
            }
        }

        /// <summary>
        /// Event notifying the completion of the Crosshair animation.
        /// Re-trigger the new animation.
        /// </summary>
        private void Event_AnimCrosshair_Completed(object sender, EventArgs e)
        {
            RunCrosshairAnimation();
        }

        /// <summary>
        /// Setup the runtime animation for the crosshair.
        /// This will execute on UI setup and when the animation reached its end.
        /// </summary>
        private void RunCrosshairAnimation()
        {
            if (m_animCrosshair_Step1 == null)
            {
                // Needed to catch this case due to the designer complaining about not being able to create an instance of this control.
                w_precisionCrosshair.Margin = new Thickness(0);
                return;
            }

            // Get the ultimate value for each animation step.
            double marginOverlapping = w_crosshairGrid.ActualWidth - w_precisionCrosshair.ActualWidth;
            // Example: a 200-wide grid and a 40-wide crosshair give 160 of free width. A slider
            // value of 50 then gives Left = 80 for step 1 and -80 for step 2.
            double step1_thickness = ((w_precisionSlider.Value) * marginOverlapping) / 100.0;
            m_crosshairThickness_Step1.Left = step1_thickness;
            m_crosshairThickness_Step2.Left = step1_thickness * -1;

            // Set the current value and the new value beforehand.
            m_animCrosshair_Step1.To = m_crosshairThickness_Step1;
            // Starting from the current margin lets the first step begin from wherever the
            // crosshair rests.
            m_animCrosshair_Step1.From = w_precisionCrosshair.Margin;
            m_animCrosshair_Step2.From = m_crosshairThickness_Step1;
            m_animCrosshair_Step2.To = m_crosshairThickness_Step2;
            m_animCrosshair_Step3.From = m_crosshairThickness_Step2;
            m_animCrosshair_Step3.To = m_crosshairThickness_Step3;

            // Trigger the animation
            m_animCrosshair.Begin(this);
        }

        /// <summary>
        /// The precision aim value progressed - update the UI and raise the ValueChanged event
        /// </summary>
        private void Event_PrecisionSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateUi();

            if (ValueChanged != null)
            {
                // Raised for every slider change, including values set in code, and always with
                // null args.
                ValueChanged(this, null);
            }
        }
        #endregion Private Methods
    }
}
