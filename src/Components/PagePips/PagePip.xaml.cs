using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Zalvazo.Branding.Mainstream.Components.PagePips
{
    /// <summary>
    /// Interaction logic for PagePip.xaml
    /// </summary>
    public partial class PagePip : UserControl
    {
        /// <summary>
        /// Both images are built once in the constructor. Selecting a pip only swaps which one is
        /// the button's content.
        /// </summary>
        private Image m_pipActiveImage;
        private Image m_pipInactiveImage;

        #region Dependency Properties

        /// <summary>
        /// Backing storage for the Selected DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SelectedProperty = DependencyProperty.Register("Selected", typeof(bool), typeof(PagePip),
                                                                new PropertyMetadata(new PropertyChangedCallback(SelectedProperty_Changed)));

        #endregion Dependency Properties

        #region Events

        /// <summary>
        /// Sends an event message to the client when the pip has been clicked.
        /// </summary>
        public event EventHandler Click;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Default ctor.
        /// </summary>
        public PagePip()
        {
            InitializeComponent();

            m_pipActiveImage = new Image();
            m_pipInactiveImage = new Image();
            // The resources are System.Drawing bitmaps, so they are converted to a WPF image
            // source before Image.Source can use them.
            m_pipActiveImage.Source = Zalvazo.Helpers.ImageHelpers.ConvertToBitmapSource(Zalvazo.Branding.Mainstream.Components.PagePips.GFX.Resources.PagePipActive);
            m_pipInactiveImage.Source = Zalvazo.Helpers.ImageHelpers.ConvertToBitmapSource(Zalvazo.Branding.Mainstream.Components.PagePips.GFX.Resources.PagePipInactive);

            // Set the default image state
            w_pip.Content = m_pipInactiveImage;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets a value that specifies the selected state of this pip.
        /// </summary>
        [Category("PagePip")]
        [Description("Gets or sets a value that specifies the selected state of this pip.")]
        public bool Selected
        {
            get
            {
                return (bool)GetValue(SelectedProperty);
            }
            set
            {
                SetValue(SelectedProperty, value);
            }
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// OnSelected property changed handler.
        /// Change the background image depending on the selected state of this instance.
        /// </summary>
        private static void SelectedProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This callback runs only when the value actually changes. Selected defaults to false
            // and the constructor shows the inactive image, so the two start in step.
            PagePip pagePip = (PagePip)d;
            // Determine which image to pick
            if (pagePip.Selected)
            {
                pagePip.w_pip.Content = pagePip.m_pipActiveImage;
            }
            else
            {
                pagePip.w_pip.Content = pagePip.m_pipInactiveImage;
            }
        }

        /// <summary>
        /// Page pip click event.
        /// </summary>
        private void Event_Click(object sender, RoutedEventArgs e)
        {
            if (Click != null)
            {
                // The Button's RoutedEventArgs are passed on with this pip as the sender, so
                // handlers can read the pip's Tag.
                Click(this, e);
            }
        }

        #endregion Private Methods

    }
}
