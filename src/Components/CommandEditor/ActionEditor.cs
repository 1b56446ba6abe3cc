/*
 * Wraps an inner action editor (w_actionEditor) in a titled panel that can fade in and out,
 * collapse to its title, and hide its macro row. The constructor sets up how keyboard and mouse
 * actions are drawn and subscribes to the inner editor's events. Those events swap the mouse icon,
 * show the unbalanced-command warning and keep the macro checkbox in step with PlaybackType in
 * both directions. The storyboards are only built in OnApplyTemplate. Until then the show and hide
 * helpers return at once, so property setters only store their flags, and OnApplyTemplate replays
 * IsShown and IsMacroControlAllowed to apply them.
 */
namespace Zalvazo.Branding.Mainstream.Components.CommandEditor
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Documents;
    using Zalvazo.ActionBlockEditor.ActionArtists;
    using Zalvazo.Branding.Mainstream.Adorners;
    using Zalvazo.Helpers;
    using Pr0fileEditorForms;
    using Zalvazo.ActionBlockEditor;
    using BraveRia.Schema.SD.ActionBlock;

    /// <summary>
    /// Interaction logic for ActionEditor.xaml
    /// </summary>
    public partial class ActionEditor : UserControl
    {
        /// <summary>
        /// ANIMATION_STEP_TIMESPAN
        /// </summary>
        private static readonly TimeSpan ANIMATION_STEP_TIMESPAN = TimeSpan.FromMilliseconds(100);

        /// <summary>
        /// ANIMATION_STEP_DURATION
        /// </summary>
        private static readonly Duration ANIMATION_STEP_DURATION = new Duration(ANIMATION_STEP_TIMESPAN);

        /// <summary>
        /// m_isCollapsible
        /// </summary>
        private bool m_isCollapsible = true;

        // Do not use directly.
        /// <summary>
        /// m_isCollapsed
        /// </summary>
        private bool m_isCollapsed = false;

        /// <summary>
        /// m_isShown
        /// </summary>
        private bool m_isShown = true;

        /// <summary>
        /// ShowEditor
        /// </summary>
        private Storyboard m_showEditor;

        /// <summary>
        /// ShowCollapsedEditor
        /// </summary>
        private Storyboard m_showCollapsedEditor;

        /// <summary>
        /// HideEditor
        /// </summary>
        private Storyboard m_hideEditor;

        /// <summary>
        /// ShowCommand
        /// </summary>
        private Storyboard m_showCommand;

        /// <summary>
        /// HideCommand
        /// </summary>
        private Storyboard m_hideCommand;

        /// <summary>
        /// m_isMacroControlAllowed
        /// </summary>
        private bool m_isMacroControlAllowed = true;

        /// <summary>
        /// m_macroRowHeight
        /// </summary>
        private double m_macroRowHeight;

        /// <summary>
        /// m_commandGridHeight
        /// </summary>
        private double m_commandGridHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionEditor"/> class.
        /// </summary>
        public ActionEditor()
        {
            // Must run first, because every w_ element used below is created by the XAML load.
            this.InitializeComponent();

            // One time artist is shared by both the keyboard and the mouse artists, so timing
            // marks look the same for both kinds of action: red, fixed size, drawn at half scale
            // and hidden when the time is zero.
            DefaultTimeArtist timeArtist = new DefaultTimeArtist()
            {
                Colour = Brushes.Red,
                VaribleSize = false,
                ResizeFactor = 0.5,
                HideOnZero = true
            };

            // The key artist is built three ways: with no argument, with true and with false, for
            // plain keys, key-down and key-up. The mouse artist below follows the same pattern.
            KeyboardActionArtist keyboardArtist = new KeyboardActionArtist()
            {
                KeyArtist = new StrikeKeyArtist(),
                KeyDownArtist = new StrikeKeyArtist(true),
                KeyUpArtist = new StrikeKeyArtist(false),
                TimeArtist = timeArtist
            };

            MouseActionArtist mouseActionArtist = new MouseActionArtist()
            {
                MouseArtist = new RatMouseArtist(),
                MouseDownArtist = new RatMouseArtist(true),
                MouseUpArtist = new RatMouseArtist(false),
                TimeArtist = timeArtist
            };

            // Registers both artists with the inner editor, which uses them to draw the recorded
            // actions.
            this.w_actionEditor.AddActionArtist(keyboardArtist);
            this.w_actionEditor.AddActionArtist(mouseActionArtist);

            // These subscriptions connect the inner editor to this control. Recording start and
            // stop swap the mouse icon, unbalanced updates drive the exclamation, a reset turns
            // warnings back on, and playback type changes refresh the macro checkbox.
            this.w_actionEditor.MouseRecordingStarted += new EventHandler(this.Event_ActionEditor_MouseRecordingStarted);
            this.w_actionEditor.MouseRecordingStopped += new EventHandler(this.Event_ActionEditor_MouseRecordingStopped);
            this.w_actionEditor.UnbalancedCommandUpdated += new EventHandler(this.Event_UnbalancedCommandUpdated_Event);
            this.w_actionEditor.EditorReset += new EventHandler(this.Event_ActionEditor_EditorReset);
            this.w_actionEditor.PlaybackTypeUpdated += new EventHandler(this.Event_PlaybackTypeUpdated);
            // The lookup uses 'as', so a resource under this key that is not a ControlTemplate
            // would yield null here.
            this.w_actionEditor.ScrollViewer.Template = this.Resources["ScrollViewerControlTemplate2"] as ControlTemplate;
            // Gives the scroll viewer a dark grey foreground (RGB 64, 64, 64).
            this.w_actionEditor.ScrollViewer.Foreground = new SolidColorBrush(Color.FromRgb(64, 64, 64));

            // Starts with the idle mouse image. This is the same image the MouseRecordingStopped
            // handler restores.
            this.w_actionEditor.MouseRecordImage = this.w_mouseNormal.Source;

            // Stays hidden until Event_UnbalancedCommandUpdated_Event finds an unbalanced command
            // while warnings are enabled.
            this.w_exclamation.Visibility = Visibility.Hidden;
            this.w_actionEditor.UnbalancedCommandAdorner = new ExclamationAdorner(this, ImageHelpers.ConvertToBitmapSource(Branding.Mainstream.Properties.Resources.Exclamation));
            this.w_actionEditor.DeleteActionAdorner = new DeleteMeAdorner(this);

            // Baseline sizes from the XAML. IsMacroControlAllowed restores or shrinks to these. An
            // unset Height reads as NaN, and NaN fails every '> 0' guard, so in that case the
            // command grid height is never changed.
            this.m_macroRowHeight = this.w_macroRow.Height.Value;
            this.m_commandGridHeight = this.w_commandGrid.Height;
        }

        /// <summary>
        /// Gets or sets whether the editor can be collapsed or not.
        /// </summary>
        [System.ComponentModel.Category("Action Editor")]
        [System.ComponentModel.Description("When the editor IsCollapsible the user can zip it up so that only the title is showing.")]
        public bool IsCollapsible
        {
            get
            {
                return this.m_isCollapsible;
            }

            set
            {
                // Showing the pip button lets the user toggle IsCollapsed through
                // Event_TreePipButton_Click.
                if (true == value)
                {
                    this.w_treePipButton.Visibility = Visibility.Visible;
                }
                else
                {
                    // Hidden keeps the button's layout space, so the title row does not shift.
                    this.w_treePipButton.Visibility = Visibility.Hidden;

                    // Need the editor to be expanded.
                    if (true == this.IsCollapsed)
                    {
                        // This runs while m_isCollapsible still holds its old value. If it were
                        // set to false first, the IsCollapsed setter would still accept false,
                        // because only true is refused.
                        this.IsCollapsed = false;
                    }
                }

                // Stored only after any forced expansion, for the reason given in the comment
                // above.
                this.m_isCollapsible = value;
            }
        }

        /// <summary>
        /// Gets or sets IsCollapsed
        /// </summary>
        [System.ComponentModel.Category("Action Editor")]
        public bool IsCollapsed
        {
            get
            {
                return this.m_isCollapsed;
            }

            set
            {
                // Collapsing is refused while the editor is not collapsible. Expanding is always
                // allowed, which is how the IsCollapsible setter forces the editor open.
                if (false == this.IsCollapsible)
                {
                    if (true == value)
                    {
                        return;
                    }
                }

                // If the storyboards are not built yet, these calls return at once and only the
                // flag changes.
                if (false == value)
                {
                    this.ShowCommand();
                }
                else
                {
                    this.HideCommand();
                }

                this.m_isCollapsed = value;
            }
        }

        /// <summary>
        /// Gets or sets AdvancedEditor
        /// </summary>
        [System.ComponentModel.Category("Action Editor")]
        public bool AdvancedEditor
        {
            get
            {
                return this.w_actionEditor.AdvancedEditor;
            }

            set
            {
                // Keeps UnbalancedCommandEvents equal to AdvancedEditor, so the getter only needs
                // to read one of them.
                this.w_actionEditor.AdvancedEditor = value;
                this.w_actionEditor.UnbalancedCommandEvents = value;
            }
        }

        /// <summary>
        /// Gets or sets IsShown
        /// </summary>
        [System.ComponentModel.Description("Hides the complete editor from the UI.")]
        [System.ComponentModel.Category("Action Editor")]
        public bool IsShown
        {
            get
            {
                return this.m_isShown;
            }

            set
            {
                // Storing comes first. ShowEditor reads IsCollapsed to pick the storyboard that
                // leaves the command grid closed.
                this.m_isShown = value;
                if (true == this.m_isShown)
                {
                    this.ShowEditor();
                }
                else
                {
                    this.HideEditor();
                }
            }
        }

        /// <summary>
        /// Gets or sets IsMacroControlAllowed
        /// </summary>
        [System.ComponentModel.Category("Action Editor")]
        [System.ComponentModel.Description("Show the macro radio or not.")]
        public bool IsMacroControlAllowed
        {
            get
            {
                return this.m_isMacroControlAllowed;
            }

            set
            {
                // Each branch changes the command grid height and then rebuilds the show-command
                // storyboard. That storyboard's stretch target is fixed to w_commandGrid.Height
                // when it is built.
                this.m_isMacroControlAllowed = value;
                if (true == this.m_isMacroControlAllowed)
                {
                    this.w_macroLabel.Visibility = Visibility.Visible;
                    this.w_macroCheckBox.Visibility = Visibility.Visible;

                    // Gives the macro row back the height recorded in the constructor.
                    this.w_macroRow.Height = new GridLength(this.m_macroRowHeight);

                    // A NaN or zero height from the XAML skips the resize, so an auto-sized grid
                    // is left alone.
                    if (this.m_commandGridHeight > 0)
                    {
                        // Goes back to the full height recorded in the constructor. The rebuild
                        // below makes later expansions stretch to this height.
                        this.w_commandGrid.Height = this.m_commandGridHeight;

                        // Sliding up kit.
                        this.BuildShowCommandAnimation();
                    }
                }
                else
                {
                    // Hidden, not Collapsed, but the row height is then set to zero, so the
                    // controls take no visible space.
                    this.w_macroLabel.Visibility = Visibility.Hidden;
                    this.w_macroCheckBox.Visibility = Visibility.Hidden;

                    // This is the false condition. Should always be closed.
                    this.w_macroCheckBox.IsChecked = true;

                    // A zero row removes the macro row from the grid's layout.
                    this.w_macroRow.Height = new GridLength(0);

                    // Sliding down kit.
                    if (this.m_commandGridHeight - this.m_macroRowHeight > 0)
                    {
                        // With a 120 command grid and a 30 macro row, the grid becomes 90, and
                        // ShowCommand will stretch it to 90 from then on. If the difference is
                        // zero or less, the grid height is left as it is.
                        this.w_commandGrid.Height = this.m_commandGridHeight - this.m_macroRowHeight;
                        this.BuildShowCommandAnimation();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets Title
        /// </summary>
        [System.ComponentModel.Category("Action Editor")]
        public string Title
        {
            get
            {
                // Returns null when the content is not a string.
                return this.w_title.Content as string;
            }

            set
            {
                this.w_title.Content = value;
            }
        }

        /// <summary>
        /// ApplyLocalizationStrings
        /// </summary>
        public void ApplyLocalizationStrings()
        {
            // DeleteActionAdorner was assigned in the constructor, so it is not null here unless
            // it was replaced later.
            this.w_clearButton.ToolTip = Localize.ActionEditor_Clear_ToolTip;
            this.w_treePip.ToolTip = Localize.ActionEditor_TreePip_ToolTip;
            this.w_macroCheckBox.ToolTip = Localize.ActionEditor_Macro_ToolTip;
            this.w_actionEditor.DeleteActionAdorner.ToolTip = Localize.ActionEditor_DeleteAction_ToolTip;

            // The inner editor applies its own strings. This method only handles the surrounding
            // controls.
            this.w_actionEditor.ApplyLocalizationStrings();

            // ToUpper() uses the current culture, so the upper-casing follows the active language.
            this.w_clearButton.Content = Localize.Clear.ToUpper();
            this.w_macroLabel.Content = Localize.PlaybackMode.ToUpper();

            // The checkbox text is a localized Open or Closed label, so it is refreshed to pick up
            // the new language.
            this.UpdateMacro();
        }

        /// <summary>
        /// OnApplyTemplate
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Named template parts only exist after the base call, so the storyboards are built
            // after it.
            base.OnApplyTemplate();

            // Each build reads the current element heights as animation targets, so it must run
            // after layout values are set.
            this.BuildAnimations();

            // Assigning each property to itself replays its setter now that the storyboards exist.
            // IsShown runs ShowEditor or HideEditor. IsMacroControlAllowed fixes the row and grid
            // heights and rebuilds the show-command storyboard.
            this.IsShown = this.IsShown;
            this.IsMacroControlAllowed = this.IsMacroControlAllowed;
        }

        /// <summary>
        /// OnMouseEnter
        /// </summary>
        /// <param name="e">e</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // Keyboard recording runs only while the pointer is over the control. OnMouseLeave
            // stops it.
            this.w_actionEditor.StartKeyboardRecord();
        }

        /// <summary>
        /// OnMouseLeave
        /// </summary>
        /// <param name="e">e</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            this.w_actionEditor.StopKeyboardRecord();
        }

        /// <summary>
        /// Will perform the ShowEditor animation
        /// </summary>
        private void ShowEditor()
        {
            // Both show storyboards are created together in BuildShowEditorAnimation, so checking
            // one of them is enough to know the animations are built.
            if (null == this.m_showCollapsedEditor)
            {
                return;
            }

            // The collapsed variant has no command grid stretch, so a collapsed editor fades back
            // in showing only its title.
            if (true == this.IsCollapsed)
            {
                this.m_showCollapsedEditor.Begin(this);
            }
            else
            {
                this.m_showEditor.Begin(this);
            }
        }

        /// <summary>
        /// Will perform the HideEditor animation
        /// </summary>
        private void HideEditor()
        {
            // Returns before OnApplyTemplate has built the storyboards.
            if (null == this.m_hideEditor)
            {
                return;
            }

            this.m_hideEditor.Begin(this);
        }

        /// <summary>
        /// Will perform the ShowCommand animation
        /// </summary>
        private void ShowCommand()
        {
            // As above: this does nothing until the storyboards are built.
            if (null == this.m_showCommand)
            {
                return;
            }

            this.m_showCommand.Begin(this);
        }

        /// <summary>
        /// Will perform the HideCommand animation
        /// </summary>
        private void HideCommand()
        {
            if (null == this.m_hideCommand)
            {
                return;
            }

            this.m_hideCommand.Begin(this);
        }

        /// <summary>
        /// Builds the storyboards.
        /// </summary>
        private void BuildAnimations()
        {
            // Can only be built once all the visuals are ready.
            this.BuildShowEditorAnimation();
            this.BuildHideEditorAnimation();
            // Also rebuilt by IsMacroControlAllowed whenever the command grid height changes.
            this.BuildShowCommandAnimation();
            this.BuildHideCommandAnimation();
        }

        /// <summary>
        /// Builds the show editor storyboard.
        /// </summary>
        private void BuildShowEditorAnimation()
        {
            // Both storyboards share the same animation instances. The collapsed one just leaves
            // out the stretch.
            this.m_showEditor = new Storyboard();
            this.m_showCollapsedEditor = new Storyboard();

            // Starts after one 100 ms step. The title and grid grow from 0 to 100 ms, and then the
            // content fades in from 100 to 200 ms. HoldEnd keeps each final value after the
            // animation ends.
            DoubleAnimation fadeAnimation = new DoubleAnimation(1, ANIMATION_STEP_DURATION, FillBehavior.HoldEnd);
            fadeAnimation.BeginTime = ANIMATION_STEP_TIMESPAN;
            Storyboard.SetTargetName(fadeAnimation, this.w_commandEditStack.Name);
            Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(StackPanel.OpacityProperty));

            // The target height is read now, at build time. Later changes to the title height are
            // only picked up by a rebuild.
            DoubleAnimation titleAnimation = new DoubleAnimation(this.w_titleGrid.Height, ANIMATION_STEP_DURATION, FillBehavior.HoldEnd);
            Storyboard.SetTargetName(titleAnimation, this.w_titleGrid.Name);
            Storyboard.SetTargetProperty(titleAnimation, new PropertyPath(Grid.HeightProperty));

            DoubleAnimation stretchAnimation = new DoubleAnimation(this.w_commandGrid.Height, ANIMATION_STEP_DURATION, FillBehavior.HoldEnd);
            Storyboard.SetTargetName(stretchAnimation, this.w_commandGrid.Name);
            Storyboard.SetTargetProperty(stretchAnimation, new PropertyPath(Grid.HeightProperty));

            this.m_showEditor.Children.Add(fadeAnimation);
            this.m_showEditor.Children.Add(titleAnimation);
            this.m_showEditor.Children.Add(stretchAnimation);

            // No stretch animation here, so the command grid keeps whatever height the last
            // command storyboard left it at.
            this.m_showCollapsedEditor.Children.Add(fadeAnimation);
            this.m_showCollapsedEditor.Children.Add(titleAnimation);
        }

        /// <summary>
        /// Builds the hide editor storyboard.
        /// </summary>
        private void BuildHideEditorAnimation()
        {
            this.m_hideEditor = new Storyboard();
            // This runs in the reverse order of showing: the content fades out from 0 to 100 ms,
            // and then the title and grid shrink to zero from 100 to 200 ms.
            DoubleAnimation fadeAnimation = new DoubleAnimation(0, ANIMATION_STEP_DURATION, FillBehavior.HoldEnd);
            Storyboard.SetTargetName(fadeAnimation, this.w_commandEditStack.Name);
            Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(StackPanel.OpacityProperty));

            // Both height animations go to zero, so a hidden editor takes no vertical space.
            DoubleAnimation titleAnimation = new DoubleAnimation(0, ANIMATION_STEP_DURATION, FillBehavior.HoldEnd);
            titleAnimation.BeginTime = ANIMATION_STEP_TIMESPAN;
            Storyboard.SetTargetName(titleAnimation, this.w_titleGrid.Name);
            Storyboard.SetTargetProperty(titleAnimation, new PropertyPath(Grid.HeightProperty));

            DoubleAnimation stretchAnimation = new DoubleAnimation(0, ANIMATION_STEP_DURATION, FillBehavior.HoldEnd);
            stretchAnimation.BeginTime = ANIMATION_STEP_TIMESPAN;
            Storyboard.SetTargetName(stretchAnimation, this.w_commandGrid.Name);
            Storyboard.SetTargetProperty(stretchAnimation, new PropertyPath(Grid.HeightProperty));

            this.m_hideEditor.Children.Add(fadeAnimation);
            this.m_hideEditor.Children.Add(titleAnimation);
            this.m_hideEditor.Children.Add(stretchAnimation);
        }

        /// <summary>
        /// Builds the show command grid storyboard.
        /// </summary>
        private void BuildShowCommandAnimation()
        {
            this.m_showCommand = new Storyboard();
            // Fades in after the stretch, from 100 to 200 ms, so the content appears in a grid
            // that is already full height.
            DoubleAnimation fadeAnimation = new DoubleAnimation(1, ANIMATION_STEP_DURATION, FillBehavior.HoldEnd);
            fadeAnimation.BeginTime = ANIMATION_STEP_TIMESPAN;
            Storyboard.SetTargetName(fadeAnimation, this.w_commandGrid.Name);
            Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(Grid.OpacityProperty));

            // Stretches to the grid height at build time. This is why IsMacroControlAllowed sets
            // the height before rebuilding.
            DoubleAnimation stretchAnimation = new DoubleAnimation(this.w_commandGrid.Height, ANIMATION_STEP_DURATION, FillBehavior.HoldEnd);
            Storyboard.SetTargetName(stretchAnimation, this.w_commandGrid.Name);
            Storyboard.SetTargetProperty(stretchAnimation, new PropertyPath(Grid.HeightProperty));

            // Turns the pip to 90 degrees during the first step. The property path needs
            // w_treePip's RenderTransform to have an Angle property.
            DoubleAnimation rotationAnimation = new DoubleAnimation(90, ANIMATION_STEP_DURATION, FillBehavior.HoldEnd);
            Storyboard.SetTargetName(rotationAnimation, this.w_treePip.Name);
            Storyboard.SetTargetProperty(rotationAnimation, new PropertyPath("RenderTransform.Angle"));

            this.m_showCommand.Children.Add(fadeAnimation);
            this.m_showCommand.Children.Add(stretchAnimation);
            this.m_showCommand.Children.Add(rotationAnimation);
        }

        /// <summary>
        /// Builds the hide command grid storyboard.
        /// </summary>
        private void BuildHideCommandAnimation()
        {
            this.m_hideCommand = new Storyboard();
            // Fades out from 0 to 100 ms, then shrinks the grid to zero from 100 to 200 ms. The
            // pip turns back to 0 degrees during the first step.
            DoubleAnimation fadeAnimation = new DoubleAnimation(0, ANIMATION_STEP_DURATION, FillBehavior.HoldEnd);
            Storyboard.SetTargetName(fadeAnimation, this.w_commandGrid.Name);
            Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(Grid.OpacityProperty));

            DoubleAnimation stretchAnimation = new DoubleAnimation(0, ANIMATION_STEP_DURATION, FillBehavior.HoldEnd);
            stretchAnimation.BeginTime = ANIMATION_STEP_TIMESPAN;
            Storyboard.SetTargetName(stretchAnimation, this.w_commandGrid.Name);
            Storyboard.SetTargetProperty(stretchAnimation, new PropertyPath(Grid.HeightProperty));

            DoubleAnimation rotationAnimation = new DoubleAnimation(0, ANIMATION_STEP_DURATION, FillBehavior.HoldEnd);
            Storyboard.SetTargetName(rotationAnimation, this.w_treePip.Name);
            Storyboard.SetTargetProperty(rotationAnimation, new PropertyPath("RenderTransform.Angle"));

            this.m_hideCommand.Children.Add(fadeAnimation);
            this.m_hideCommand.Children.Add(stretchAnimation);
            this.m_hideCommand.Children.Add(rotationAnimation);
        }

        /// <summary>
        /// Updates the macro checkbox to reflect the current state of the editor.
        /// </summary>
        private void UpdateMacro()
        {
            // Only Repeated counts as checked. Any other playback type shows as unchecked.
            // Event_Macro_CheckedChanged maps the checkbox back the same way.
            if (EnumPlaybackType.Repeated == this.w_actionEditor.PlaybackType)
            {
                this.w_macroCheckBox.IsChecked = true;
                this.w_macroCheckBox.Content = Localize.Closed.ToUpper();
            }
            else
            {
                this.w_macroCheckBox.IsChecked = false;
                this.w_macroCheckBox.Content = Localize.Open.ToUpper();
            }
        }

        /// <summary>
        /// Switches the mouse icon
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Event_ActionEditor_MouseRecordingStopped(object sender, EventArgs e)
        {
            // Goes back to the idle image that was also set in the constructor.
            this.w_actionEditor.MouseRecordImage = this.w_mouseNormal.Source;
        }

        /// <summary>
        /// Switches the mouse icon
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Event_ActionEditor_MouseRecordingStarted(object sender, EventArgs e)
        {
            // Shows the recording image while the inner editor is recording the mouse.
            this.w_actionEditor.MouseRecordImage = this.w_mouseRecording.Source;
        }

        /// <summary>
        /// Event handler for the clear button being clicked.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Event_ClearButton_Click(object sender, RoutedEventArgs e)
        {
            // When the inner editor raises EditorReset after this, Event_ActionEditor_EditorReset
            // turns unbalanced warnings back on.
            this.w_actionEditor.Reset();
        }

        /// <summary>
        /// Event handler for the pip button click.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Event_TreePipButton_Click(object sender, RoutedEventArgs e)
        {
            // When the editor is not collapsible, a collapse request is refused by the setter, so
            // an expanded editor stays open.
            this.IsCollapsed = !this.IsCollapsed;
        }

        /// <summary>
        /// Event handler for when the exclimation button needs to be made visible or hidden.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Event_UnbalancedCommandUpdated_Event(object sender, EventArgs e)
        {
            // The exclamation appears only when the command is unbalanced and warnings are
            // enabled. If the command is unbalanced but warnings are off, the visibility is left
            // as it is.
            if (true == this.w_actionEditor.IsCommandUnbalanced)
            {
                if (true == this.w_actionEditor.ShowUnbalancedCommands)
                {
                    this.w_exclamation.Visibility = Visibility.Visible;

                    // For a reason not listed here, the tooltip from the last warning is kept.
                    switch (this.w_actionEditor.CommandUnbalancedReason)
                    {
                        case ActionBlockEditor.UnbalancedCommandType.PressesAndReleasesMissing:
                            this.w_exclamation.ToolTip = Localize.ActionEditor_UnbalancedCommand_PressesAndReleasesMissing_ToolTip;
                            break;
                        case ActionBlockEditor.UnbalancedCommandType.PressesMissing:
                            this.w_exclamation.ToolTip = Localize.ActionEditor_UnbalancedCommand_PressesMissing_ToolTip;
                            break;
                        case ActionBlockEditor.UnbalancedCommandType.ReleasesMissing:
                            this.w_exclamation.ToolTip = Localize.ActionEditor_UnbalancedCommand_ReleasesMissing_ToolTip;
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                this.w_exclamation.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Event handle for when the exclamation button should be hidden.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Event_ExclamationButton_Click(object sender, RoutedEventArgs e)
        {
            // Dismissing hides the warning and turns warnings off until the inner editor is reset.
            this.w_exclamation.Visibility = Visibility.Hidden;
            this.w_actionEditor.ShowUnbalancedCommands = false;
        }

        /// <summary>
        /// Event handler for when the editor has been reset to a blank state.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Event_ActionEditor_EditorReset(object sender, EventArgs e)
        {
            // Turns warnings back on so a new recording can show the exclamation again.
            this.w_actionEditor.ShowUnbalancedCommands = true;
        }

        /// <summary>
        /// Checkbox change event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Event_Macro_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // IsChecked.Value throws if IsChecked is null, so the checkbox must not be left in an
            // indeterminate state.
            if (true == this.w_macroCheckBox.IsChecked.Value)
            {
                this.w_actionEditor.PlaybackType = EnumPlaybackType.Repeated;
            }
            else
            {
                this.w_actionEditor.PlaybackType = EnumPlaybackType.SinglePerformance;
            }
        }

        /// <summary>
        /// Event for when the checkbox needs to be updated from usercode changes.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Event_PlaybackTypeUpdated(object sender, EventArgs e)
        {
            // Keeps the checkbox in step when PlaybackType changes from outside this control.
            this.UpdateMacro();
        }
    }
}
