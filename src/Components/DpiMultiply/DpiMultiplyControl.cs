/*
 * A lookless WPF control that exposes a list of multiplied DPI entries and three column captions
 * as dependency properties, so a theme template can bind to them. It has no logic of its own:
 * values arrive through bindings or setters, and the static constructor points the control at the
 * default style keyed by its own type.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Zalvazo.Branding.Mainstream.Models.Device;

namespace Zalvazo.Branding.Mainstream.Components.DpiMultiply
{
    public class DpiMultiplyControl : Control
    {
        /// <summary>
        /// The registered name is a string literal and must stay equal to the CLR property name
        /// below for XAML and bindings to resolve it. Every control that never sets this property
        /// reads the same default list instance from this metadata.
        /// </summary>
        public static readonly DependencyProperty MultipliedDpiValuesProperty =
            DependencyProperty.Register("MultipliedDpiValues", typeof(List<MultipliedDpiValueContainer>),
                typeof(DpiMultiplyControl), new FrameworkPropertyMetadata(new List<MultipliedDpiValueContainer>()));

        /// <summary>
        /// Each caption keeps its English default until a host sets another string.
        /// </summary>
        public static readonly DependencyProperty CurrentStringProperty =
            DependencyProperty.Register(nameof(CurrentString), typeof(string), typeof(DpiMultiplyControl), new FrameworkPropertyMetadata("Current"));
        
        public static readonly DependencyProperty MultipliedStringProperty =
            DependencyProperty.Register(nameof(MultipliedString), typeof(string), typeof(DpiMultiplyControl), new FrameworkPropertyMetadata("Multiplied"));
        
        public static readonly DependencyProperty DpiModeStringProperty =
            DependencyProperty.Register(nameof(DpiModeString), typeof(string), typeof(DpiMultiplyControl), new FrameworkPropertyMetadata("D.P.I. Mode"));

        static DpiMultiplyControl()
        {
            // Without this override the control would take the plain Control style, which has no
            // template, so nothing would be drawn.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DpiMultiplyControl), new FrameworkPropertyMetadata(typeof(DpiMultiplyControl)));
        }

        [Category("Dpi Multiply")]
        [Description("List of items that need to be displayed")]
        public List<MultipliedDpiValueContainer> MultipliedDpiValues
        {
            // XAML and bindings call GetValue and SetValue directly, so these wrappers must hold
            // nothing else. Adding items to the list raises no change notification; only assigning
            // a new list does.
            get => (List<MultipliedDpiValueContainer>)GetValue(MultipliedDpiValuesProperty);
            set => SetValue(MultipliedDpiValuesProperty, value);
        }
        
        [Category("Dpi Multiply")]
        [Description("String for the column that shows unmultiplied DPI values")]
        public string CurrentString
        {
            get => (string)GetValue(CurrentStringProperty);
            set => SetValue(CurrentStringProperty, value);
        }
        
        [Category("Dpi Multiply")]
        [Description("String for the column that shows multiplied DPI values")]
        public string MultipliedString
        {
            get => (string)GetValue(MultipliedStringProperty);
            set => SetValue(MultipliedStringProperty, value);
        }
        
        [Category("Dpi Multiply")]
        [Description("String for the column that shows the dpi level number")]
        public string DpiModeString
        {
            get => (string)GetValue(DpiModeStringProperty);
            set => SetValue(DpiModeStringProperty, value);
        }
    }
}
