/*
 * Wraps a slider with a title label and two footer labels, and its CLR properties read and write
 * those named XAML parts directly, keeping no state of their own. Because they are plain
 * properties rather than dependency properties, they can be set but not bound. The host follows
 * the value through ValueChanged and can forward wheel turns through SendMouseWheelArgs.
 */
namespace Zalvazo.Branding.Mainstream
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.ComponentModel;

    /// <summary>
    /// Interaction logic for LabeledSlider.xaml
    /// </summary>
    public partial class LabeledSlider : UserControl
    {

        public LabeledSlider()
        {
            this.InitializeComponent();
        }

        #region public properties
        // this eventhandler should be accessible from the host UI component
        public event RoutedEventHandler ValueChanged
        {
            // Handlers go straight onto the inner slider's routed ValueChanged event. AddHandler
            // accepts a plain RoutedEventHandler for any routed event, so subscribers get base
            // RoutedEventArgs, and the sender is the inner slider, not this control.
            add   { w_slider.AddHandler(Slider.ValueChangedEvent, value); }
            remove  { w_slider.RemoveHandler(Slider.ValueChangedEvent, value); }
        }

        [Category("LabeledSlider")]
        public string Title
        {
            // The cast assumes the label holds a string or null; any other content set on it would
            // throw here.
            get { return (string)w_title.Content; }
            set { w_title.Content = value; }
        }

        [Category("LabeledSlider")]
        public double Value
        {
            // The slider coerces what is written here, so a value outside Minimum..Maximum ends up
            // clamped to that range.
            get { return w_slider.Value; }
            set { w_slider.Value = value; }
        }

        [Category("LabeledSlider")]
        public Visibility TitleVisibility
        {
            get { return w_title.Visibility; }
            set { w_title.Visibility = value; }
        }

        [Category("LabeledSlider")]
        public string MinimumText
        {
            get { return (string)w_min.Content; }
            set { w_min.Content = value; }
        }

        [Category("LabeledSlider")]
        public string MaximumText
        {
            get { return (string)w_max.Content; }
            set { w_max.Content = value; }
        }
        
        [Category("LabeledSlider")]
        public Visibility FooterVisibility
        {
            // Only the maximum label is read, while the setter writes both labels, so the two
            // agree only as long as they are changed through this property.
            get { return w_max.Visibility; }
            set { w_min.Visibility = value; 
                  w_max.Visibility = value; }
        }

        [Category("LabeledSlider")]
        public double Minimum { 
            get { return w_slider.Minimum; }
            set { w_slider.Minimum = value; }
        }
        
        [Category("LabeledSlider")]
        public double Maximum { 
            get { return w_slider.Maximum; }
            set { w_slider.Maximum = value; }
        }

        [Category("LabeledSlider")]
        public double SmallChange { 
            get { return w_slider.SmallChange; }
            set { w_slider.SmallChange = value; }
        }

        [Category("LabeledSlider")]
        public double LargeChange { 
            get { return w_slider.LargeChange; }
            set { w_slider.LargeChange = value; }
        }

        [Category("LabeledSlider")]
        public double TickFrequency { 
            get { return w_slider.TickFrequency; }
            set { w_slider.TickFrequency = value; }
        }

        [Category("LabeledSlider")]
        public bool IsSnapToTickEnabled { 
            get { return w_slider.IsSnapToTickEnabled; }
            set { w_slider.IsSnapToTickEnabled = value; }
        }

        [Category("LabeledSlider")]
        public bool IsDirectionReversed { 
            get { return w_slider.IsDirectionReversed; }
            set { w_slider.IsDirectionReversed = value; }
        }

        [Category("LabeledSlider")]
        public Thickness FooterPadding { 
            // Only the minimum label's padding is read and written; this property does not touch
            // the maximum label.
            get { return w_min.Padding; }
            set { w_min.Padding = value; }
        }

        [Category("LabeledSlider")]
        public Thickness TitlePadding { 
            get { return w_title.Padding; }
            set { w_title.Padding = value; }
        }

        public Slider Slider
        {
            get { return w_slider; }
        }
       
        #endregion public properties

        /// <summary>
        /// Hands a mouse wheel turn from the host control to the inner slider: one small step
        /// up or down, in the direction the wheel turned. A disabled slider takes no turn.
        /// </summary>
        public void SendMouseWheelArgs(MouseWheelEventArgs e)
        {
            // Returning before Handled is set leaves the wheel event free to keep routing, so a
            // disabled slider does not swallow it.
            if (!w_slider.IsEnabled)
            {
                return;
            }
            // Only the sign of Delta counts: a turn of 120 and one of 240 each move one
            // SmallChange step. A Delta of 0 moves nothing but still marks the event handled.
            if (e.Delta > 0)
            {
                Slider.IncreaseSmall.Execute(null, w_slider);
            }
            else if (e.Delta < 0)
            {
                Slider.DecreaseSmall.Execute(null, w_slider);
            }
            e.Handled = true;
        }
    }
}
