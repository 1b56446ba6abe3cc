/*
 * User control for picking a damping level with four radio buttons, Off, Low, Medium and High,
 * over a set of level images. Value reads and writes which radio is checked. The constructor puts
 * the four radios in a group unique to this instance and then applies DefaultValue. UpdateImage
 * shows the image that matches the current Value; it runs when the template is applied and from
 * the Checked handler. Setting ToUpper relabels the radios from the localized strings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvazo.Devices.Sensors;
using System.ComponentModel;
using System.Windows.Media;
using Pr0fileEditorForms;
using DampingLevel = Zalvazo.Devices.Sensors.SensorDamping.DampingLevel;

namespace Zalvazo.Branding.Mainstream
{
   public partial class SensorDamping : UserControl
   {
      #region Dependency Objects

      /// <summary>
      /// The same handler is attached to each of the four radios, so it fires once for each radio
      /// that becomes checked. To detach, pass the same delegate instance.
      /// </summary>
      public event RoutedEventHandler SelectionChanged
      {
         add
         {
            w_sensorDampingOffRadio.Checked +=    value;
            w_sensorDampingLowRadio.Checked +=    value;
            w_sensorDampingMediumRadio.Checked += value;
            w_sensorDampingHighRadio.Checked +=   value;
         }

         remove
         {
            w_sensorDampingOffRadio.Checked -=    value;
            w_sensorDampingLowRadio.Checked -=    value;
            w_sensorDampingMediumRadio.Checked -= value;
            w_sensorDampingHighRadio.Checked -=   value;
         }
      }

      /// <summary>
      /// The background image
      /// </summary>
      [Category("Sensor Damping")]
      public ImageSource Image
      {
         get { return w_image.Source; }
         set { w_image.Source = value; }
      }

      /// <summary>
      /// Only ResetToDefaults reads this value, so changing it later does not move the selection
      /// until a reset.
      /// </summary>
      public DampingLevel DefaultValue { get; set; }

      /// <summary>
      /// The selected damping level
      /// </summary>
      public DampingLevel Value
      {
         get
         {
            // Each radio is checked in turn, and the last checked one wins. If none is checked,
            // the result is Off. IsChecked.Value throws if a radio's IsChecked is null.
            DampingLevel ret = DampingLevel.Off;
            if (w_sensorDampingOffRadio.IsChecked.Value)
            {
               ret = DampingLevel.Off;
            }

            if (w_sensorDampingLowRadio.IsChecked.Value)
            {
               ret = DampingLevel.Low;
            }

            if (w_sensorDampingMediumRadio.IsChecked.Value)
            {
               ret = DampingLevel.Medium;
            }

            if (w_sensorDampingHighRadio.IsChecked.Value)
            {
               ret = DampingLevel.High;
            }

            return ret;
         }
         set
         {
            // Only the target radio is checked; the shared group name unchecks the others. A level
            // outside these four leaves the selection unchanged.
            switch (value)
            {
            case DampingLevel.Off:
               w_sensorDampingOffRadio.IsChecked = true;
               break;

            case DampingLevel.Low:
               w_sensorDampingLowRadio.IsChecked = true;
               break;

            case DampingLevel.Medium:
               w_sensorDampingMediumRadio.IsChecked = true;
               break;

            case DampingLevel.High:
               w_sensorDampingHighRadio.IsChecked = true;
               break;
            }
         }
      }

      [Description("All text to uppercase")]
      [Category("Common Properties")]
      [DisplayName("To uppercase")]
      public bool ToUpper
      {
         get { return m_toUpper; }
         // The labels are rebuilt on every assignment, even when the value is the same.
         set
         {
            m_toUpper = value;
            ApplyLocalizationStrings();
         }
      }
      private bool m_toUpper = false;

      #endregion Dependency Objects

      #region Constructors

      public SensorDamping()
      {
         this.InitializeComponent();
         // set the groupname on the radio buttons
         string group = Guid.NewGuid().ToString();
         this.w_sensorDampingOffRadio.GroupName = group;
         this.w_sensorDampingLowRadio.GroupName = group;
         this.w_sensorDampingMediumRadio.GroupName = group;
         this.w_sensorDampingHighRadio.GroupName = group;
         // DefaultValue must be set before the reset so that the first reset checks the Off radio.
         DefaultValue = DampingLevel.Off;
         this.ResetToDefaults();
      }

      #endregion Constructors

      #region Public Methods

      /// <summary>
      /// Refresh the displayed image once the template is applied
      /// </summary>
      public override void OnApplyTemplate()
      {
         base.OnApplyTemplate();
         // This brings the images in line with the selection made in the constructor.
         this.UpdateImage();
      }

      /// <summary>
      /// Apply Localization Strings to description texts
      /// </summary>
      public void ApplyLocalizationStrings()
      {
         // string.ToUpper() uses the current culture.
         this.w_sensorDampingOffRadio.Content    = this.ToUpper ? Localize.Off.ToUpper() : Localize.Off;
         this.w_sensorDampingLowRadio.Content    = this.ToUpper ? Localize.Low.ToUpper() : Localize.Low;
         this.w_sensorDampingMediumRadio.Content = this.ToUpper ? Localize.Medium.ToUpper() : Localize.Medium;
         this.w_sensorDampingHighRadio.Content   = this.ToUpper ? Localize.High.ToUpper() : Localize.High;
      }

      /// <summary>
      /// Restore the values to their default state
      /// </summary>
      public void ResetToDefaults()
      {
         this.Value = this.DefaultValue;
      }

      #endregion Public Methods

      #region Private Methods

      /// <summary>
      /// Update the images based on the damping level
      /// </summary>
      private void UpdateImage()
      {
         // All four images are hidden first, so at most one is visible afterwards. A level not
         // listed below leaves all of them hidden.
         this.w_offImage.Visibility = Visibility.Hidden;
         this.w_lowImage.Visibility = Visibility.Hidden;
         this.w_mediumImage.Visibility = Visibility.Hidden;
         this.w_highImage.Visibility = Visibility.Hidden;

         switch (this.Value)
         {
            case DampingLevel.Off:
               this.w_offImage.Visibility = Visibility.Visible;
               break;

            case DampingLevel.Low:
               this.w_lowImage.Visibility = Visibility.Visible;
               break;

            case DampingLevel.Medium:
               this.w_mediumImage.Visibility = Visibility.Visible;
               break;

            case DampingLevel.High:
               this.w_highImage.Visibility = Visibility.Visible;
               break;
         }
      }

      private void Event_LowSpeedAccuracy_Checked(object sender, RoutedEventArgs e)
      {
         this.UpdateImage();
      }
      #endregion Private Methods
   }
}
