/*
 * A user control that shows a device image and a centre line, both rotated to the angle chosen on
 * an inner selector, over an optional degree backdrop. Most properties pass straight through to
 * the selector or the image, and ValueChanged hands subscriptions to the selector.
 * Event_ValueChanged calls UpdateUi, which refreshes the title text and both rotations.
 * DecimalPlaces sets the rounding of Value, the title format and, when the template is applied,
 * the step sizes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Zalvazo.Branding.Mainstream
{
	/// <summary>
	/// Interaction logic for Rotax.xaml
	/// </summary>
	public partial class Rotax : UserControl
	{
		/// <summary>
		/// Appended to the angle text in the selector's title.
		/// </summary>
		public const string DEGREE_SYMBOL = "°";

		/// <summary>
		/// Which backdrop Backdrop shows; NotSet hides all of them.
		/// </summary>
		public enum DegreeBackgorunds
		{
			NotSet,
			_30Degrees,
			_45Degrees,
			_180Degrees
		}

		/// <summary>
		/// Digits kept by Value and shown in the title; the setter rejects negative counts.
		/// </summary>
		private int m_decimalPlaces = 0;
		private DegreeBackgorunds m_background = DegreeBackgorunds.NotSet;

		#region Constructor

		public Rotax()
		{
			InitializeComponent();

			// Goes through the setter so every backdrop element starts collapsed.
			this.Backdrop = DegreeBackgorunds.NotSet;

			UpdateUi();
		}

		#endregion

		#region EventHandlers

		/// <summary>
		/// Handlers are attached directly to the inner selector; this control keeps no list of its
		/// own.
		/// </summary>
		public event RoutedEventHandler ValueChanged
		{
			add
			{
				w_angleSelect.ValueChanged += value;
			}
			remove
			{
				w_angleSelect.ValueChanged -= value;
			}
		}

		#endregion

		#region Properties

		[Category("Rotax")]
		public DegreeBackgorunds Backdrop
		{
			get
			{
				return m_background;
			}
			set
			{
				// All four elements are collapsed first and then only the chosen ones shown: 30
				// and 45 degrees also show the semicircle, 180 does not, and NotSet leaves all
				// hidden.
				m_background = value;
				w_30Degree.Visibility = Visibility.Collapsed;
				w_45Degree.Visibility = Visibility.Collapsed;
				w_180Degree.Visibility = Visibility.Collapsed;
				w_semiCircle.Visibility = Visibility.Collapsed;

				switch(value)
				{
					case DegreeBackgorunds._30Degrees:
					{
						w_30Degree.Visibility = Visibility.Visible;
						w_semiCircle.Visibility = Visibility.Visible;
						break;
					}
					case DegreeBackgorunds._45Degrees:
					{
						w_45Degree.Visibility = Visibility.Visible;
						w_semiCircle.Visibility = Visibility.Visible;
						break;
					}
					case DegreeBackgorunds._180Degrees:
					{
						w_180Degree.Visibility = Visibility.Visible;
						break;
					}
				}
			}
		}

		[Category("Rotax")]
		public ImageSource DeviceImage
		{
			get
			{
				return w_deviceImage.Source;
			}
			set
			{
				w_deviceImage.Source = value;
			}
		}

		[Category("Rotax")]
		public Point DeviceImageRenderTransformOrigin
		{
			get
			{
				return w_deviceImage.RenderTransformOrigin;
			}
			set
			{
				w_deviceImage.RenderTransformOrigin = value;
			}
		}

		[Category("Rotax")]
		public double DeviceImageWidth
		{
			get
			{
				return w_deviceImage.Width;
			}
			set
			{
				w_deviceImage.Width = value;
			}
		}

		[Category("Rotax")]
		public double DeviceImageHeight
		{
			get
			{
				return w_deviceImage.Height;
			}
			set
			{
				w_deviceImage.Height = value;
			}
		}

		[Category("Rotax")]
		public Thickness DeviceImageMargin
		{
			get
			{
				return w_deviceImage.Margin;
			}
			set
			{
				w_deviceImage.Margin = value;
			}
		}

		[Category("Rotax")]
		public double Minimum
		{
			get
			{
				return w_angleSelect.Minimum;
			}
			set
			{
				w_angleSelect.Minimum = value;
			}
		}

		[Category("Rotax")]
		public double Maximum
		{
			get
			{
				return w_angleSelect.Maximum;
			}
			set
			{
				w_angleSelect.Maximum = value;
			}
		}

		[Category("Rotax")]
		public string MinimumText
		{
			get
			{
				return w_angleSelect.MinimumText;
			}
			set
			{
				w_angleSelect.MinimumText = value;
			}
		}

		[Category("Rotax")]
		public string MaximumText
		{
			get
			{
				return w_angleSelect.MaximumText;
			}
			set
			{
				w_angleSelect.MaximumText = value;
			}
		}

		[Category("Rotax")]
		public double Value
		{
			get
			{
				// Example: with 1 place a selector value of 12.36 reads as 12.4.
				return Math.Round(w_angleSelect.Value, this.DecimalPlaces);
			}
			set
			{
				// Rounded before it reaches the selector, so the selector holds no extra digits.
				w_angleSelect.Value = Math.Round(value, this.DecimalPlaces);
			}
		}

		[Category("Rotax")]
		public int DecimalPlaces
		{
			get
			{
				return m_decimalPlaces;
			}
			set
			{
				// A negative count is ignored and the previous one kept.
				if(value < 0)
				{
					return;
				}

				m_decimalPlaces = value;
				// The title updates at once, but SmallChange and LargeChange are set only in
				// OnApplyTemplate, so they follow the count held at that time.
				this.UpdateUi();
			}
		}

		[Category("Rotax")]
		public double TickFrequency 
		{ 
			get 
			{
				return w_angleSelect.TickFrequency;
			} 
			set 
			{
				w_angleSelect.TickFrequency = value;
			}
		}

		#endregion

		#region Overrides

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// With 0 places the step is 1. With 2 places it is one unit of the last place, 0.01,
			// and the large step is always ten small steps, here 0.1.
			w_angleSelect.SmallChange = 1.0;
			if(this.DecimalPlaces > 0)
			{
				w_angleSelect.SmallChange = Math.Pow(10, -this.DecimalPlaces);
			}

			w_angleSelect.LargeChange = w_angleSelect.SmallChange * 10;
		}

		protected override void OnMouseWheel(MouseWheelEventArgs e)
		{
			// Passes wheel input to the selector, so scrolling anywhere over the control changes
			// the angle.
			w_angleSelect.SendMouseWheelArgs(e);
		}

		#endregion

		#region Methods

		private void UpdateUi()
		{
			// Example: with 2 places the format is f2, and 45.5 shows as 45.50°.
			string format = $"f{this.DecimalPlaces}";

			w_angleSelect.Title = w_angleSelect.Value.ToString(format) + DEGREE_SYMBOL;
			// The rotations use the rounded Value, while the title formats the selector's raw
			// value to the same number of places.
			w_centreLineRotate.Angle = this.Value;
			w_deviceImageRotate.Angle = this.Value;
		}

		#endregion

		#region Event_ValueChanged

		/// <summary>
		/// Keeps the title and both rotations in step with every change of the selector's value.
		/// </summary>
		private void Event_ValueChanged(object sender, RoutedEventArgs e)
		{
			UpdateUi();
		}

		#endregion
	}
}
