namespace Zalvazo.Branding.Mainstream
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Globalization;
    using Zalvazo.CustomArgs;
    using Zalvazo.ProfileEvents;
    using Localization = Zalvazo.Localization;

    /// <summary>
    /// Interaction logic for LanguageSelection.xaml
    /// </summary>
    public partial class LanguageSelection : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageSelection"/> class.
        /// </summary>
        public LanguageSelection()
        {
            this.InitializeComponent();
            // Registers before the list is filled so a later language change refreshes this
            // control's labels and selection.
            EventsInstance.Events.LanguageChanged.Register(Event_LanguageChanged);
            SetupLanguageList();

            w_languageList.SelectionChanged += Event_LanguageList_SelectionChanged;
        }

        #region public methods
        /// <summary>
        /// Called when [apply template].
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ApplyLocalizationStrings();
        }
        #endregion

        private void ApplyLocalizationStrings()
        {
            // On apply template, so we'll highlight the Available Languages here
            // and on Language Changed this will refresh
            HighlightCurrentLanguage();
            w_languageLabel.Content = Pr0fileEditorForms.Localize.Language.ToUpper();
        }

        private void SetupLanguageList()
        {
            w_languageList.ItemsSource = Localization.Language.SupportedLanguages();
            w_languageList.SelectionMode = SelectionMode.Single;
        }

        private void HighlightCurrentLanguage()
        {
            // Detaches the handler while selecting in code; otherwise setting SelectedItem would
            // call SetCulture and broadcast a language change that re-enters this method.
            w_languageList.SelectionChanged -= Event_LanguageList_SelectionChanged;
            foreach(Localization.LanguageInfo languageInfo in w_languageList.Items)
            {
                // Items match on LCID; when no item matches the current culture, the selection and
                // the selected-language label keep their earlier values.
                if(((CultureInfo)languageInfo).LCID == CultureInfo.CurrentUICulture.LCID)
                {
                    w_languageList.SelectedItem = languageInfo;
                    w_selectedLanguage.Content = ((CultureInfo)languageInfo).DisplayName.ToUpper();
                    break;
                }
            }
            w_languageList.SelectionChanged += Event_LanguageList_SelectionChanged;
        }

        /// <summary>
        /// Events the language list_ selection changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The arguments.</param>
        private void Event_LanguageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When the selection changes, set the localization culture to the
            // selected LanguageInfo, then broadcast the localization changed event.
            Localization.LanguageInfo languageInfo = w_languageList.SelectedItem as Localization.LanguageInfo;
            
            // The selected item is assumed to be a LanguageInfo; the cast to CultureInfo works
            // through a conversion on LanguageInfo.
            Localization.Language.SetCulture((CultureInfo)languageInfo);
            EventsInstance.Events.LanguageChanged.Broadcast(new NoArgs());
        }

        /// <summary>
        /// Events the localization changed.
        /// </summary>
        /// <param name="args">The <see cref="NoArgs"/> instance containing the argument.</param>
        private void Event_LanguageChanged(NoArgs args)
        {
            ApplyLocalizationStrings();
        }
    }
}
