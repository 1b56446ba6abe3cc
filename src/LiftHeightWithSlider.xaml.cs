/*
 * Shows an image whose bottom margin grows with a slider's value, so the image rises as the height
 * setting increases. Slider value changes, new ImageMargin values and template application each
 * call UpdateUi, which rebuilds the image margin from the stored base margin. Value, the
 * ValueChanged event and mouse-wheel input are all passed through to the inner LabeledSlider.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

namespace Zalvazo.Branding.Mainstream
{
	/// <summary>
	/// Interaction logic for LiftHeightWithSlider.xaml
	/// </summary>
	public partial class LiftHeightWithSlider : UserControl
	{
		#region Member variables.

		/// <summary>
		/// Base margin set by callers; UpdateUi derives the image's real margin from it and never
		/// writes back, so offsets don't accumulate.
		/// </summary>
		private Thickness m_imageMargin = new Thickness();

		#endregion
		#region Constructor.

		public LiftHeightWithSlider()
		{
			InitializeComponent();

			// Value changes from the user or from the Value setter both arrive here, keeping the
			// image in step with the slider.
			w_heightSlider.Slider.ValueChanged += new RoutedPropertyChangedEventHandler<double>( Event_Slider_ValueChanged );
		}

		#endregion
		#region Properties.

		[Category("LiftHeight")]
		public ImageSource Image
		{
			get{ return w_image.Source; }
			set{ w_image.Source = value; }
		}

		[Category("LiftHeight")]
		public double Value
		{
			get{ return w_heightSlider.Value; }
			set{ w_heightSlider.Value = value; }
		}

		[Category("LiftHeight")]
		public Thickness ImageMargin
		{
			get{ return m_imageMargin; }
			set
			{
				m_imageMargin = value;
				UpdateUi();
			}
		}

		/// <summary>
		/// Defaults to 0, which leaves the image at its base margin; setting it does not redraw, so
		/// it takes effect on the next value, margin or template update.
		/// </summary>
		[Category("LiftHeight")]
		public double DistanceMultiplier{ get; set; }

		#region Backwards compatibility properties.

		public LabeledSlider Slider
		{
			get{ return w_heightSlider; }
		}

		#endregion

		#endregion
		#region Events.


		public event RoutedPropertyChangedEventHandler<double> ValueChanged
		{
			add{ w_heightSlider.Slider.ValueChanged += value; }
			remove{ w_heightSlider.Slider.ValueChanged -= value; }
		}

		#endregion
		#region Methods
		#region System methods.

		/// <summary>
		/// If we catch this event, we can update the UI after the framework
		/// renders all our templates.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			UpdateUi();
		}

		#endregion
		#region Event handlers.

		protected override void OnMouseWheel( MouseWheelEventArgs e )
		{
			w_heightSlider.SendMouseWheelArgs( e );
		}

		#endregion
		#region Helper.

		/// <summary>
		/// Example: base bottom 10, Value 5, DistanceMultiplier 2 gives bottom 10 + 5 * 2 = 20.
		/// </summary>
		private void UpdateUi()
		{
			// Adjust the image offset based on our value.
			w_image.Margin = new Thickness( ImageMargin.Left, ImageMargin.Top,
				ImageMargin.Right, ImageMargin.Bottom + (Value * DistanceMultiplier) );
		}

		#endregion

		private void Event_Slider_ValueChanged( object sender,
			RoutedPropertyChangedEventArgs<double> e )
		{
			UpdateUi();
		}
		#endregion
	}
}
