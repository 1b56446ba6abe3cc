using System;
using System.Windows;
using System.Windows.Controls;
using Pr0fileEditorForms;

namespace Zalvazo.Branding.Mainstream
{
	/// <summary>
	/// Interaction logic for AngleSnap.xaml
	/// </summary>
	public partial class AngleSnap : UserControl
	{
		public event RoutedEventHandler OnChecked
		{
			add { w_on.Checked += value; }
			remove { w_on.Checked -= value; }
		}
		public event RoutedEventHandler OffChecked
		{
			add { w_off.Checked += value; }
			remove { w_off.Checked -= value; }
		}

		/// <summary>
		/// Fires on both buttons, so a handler runs once per switch, on whichever button became
		/// checked; read IsAngleSnapOn rather than the sender if only the state matters.
		/// </summary>
		public event RoutedEventHandler AngleSnapChanged
		{
			add
			{
				w_on.Checked += value;
				w_off.Checked += value;
			}
			remove
			{
				w_on.Checked -= value;
				w_off.Checked -= value;
			}
		}

		public bool? IsAngleSnapOn
		{
			get{ return w_on.IsChecked; }
			set
			{
				// Null and false both check the off button, so this setter can never leave both
				// buttons unchecked.
				if (value == true)
				{
					w_on.IsChecked = true;
				}
				else
				{
					w_off.IsChecked = true;
				}
			}
		}

		public AngleSnap()
		{
			InitializeComponent();

			// Assign the same radio group to produce the mutually exclusive toggle effect.
			w_on.GroupName = Guid.NewGuid().ToString();
			// A fresh GUID gives each instance its own group, so several AngleSnap controls on one
			// window don't clear each other's buttons.
			w_off.GroupName = w_on.GroupName;
		}

		/// <summary>
		/// Translate any localized strings to the UI.
		/// </summary>
		public void ApplyLocalizationStrings()
		{
			w_on.Content = Localize.On.ToUpper();
			w_off.Content = Localize.Off.ToUpper();
		}
	} // end of class.
} // end of namespace.
