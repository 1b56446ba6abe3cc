/*
 * Provides the main view as a UserControl that hands version labels, tab navigation and
 * window-button events to its host. Drag feedback runs on static state: ShowDragDrop puts a
 * DragDropAdorner in the adorner layer above Instance and installs a global low-level mouse hook,
 * each hook event moves the adorner to the cursor, and HideDragDrop uninstalls the hook and
 * removes the adorner. Command sections get these callbacks, a DeleteMeAdorner and icons through
 * SetupCommandSection. Initialize registers the language and editor-closing handlers that
 * Uninitialize removes. Open profiles are saved when the editor closes or the close button is
 * clicked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using Zalvazo.AutoUpdate;
using Zalvazo.Branding.Mainstream.Properties;
using Zalvazo.CustomArgs;
using Zalvazo.DeviceSeeds;
using Zalvazo.ProfileEvents;
using Zalvazo.Helpers;
using Zalvazo.Interfaces;
using Zalvazo.ProfileControl;
using Zalvazo.ProfileEditorControl;
using Zalvazo.WindowsHook;

namespace Zalvazo.Branding.Mainstream
{
    public partial class Mainstream : UserControl, IApplicationView, IShowSeedList
    {
        /// <summary>
        /// Set by the constructor to the newest instance; the static drag helpers use it to find
        /// the adorner layer and the control to adorn.
        /// </summary>
        private static Mainstream m_instance;
        /// <summary>
        /// Shared by ShowDragDrop, HideDragDrop and the hook callback; null while no drag image is
        /// shown, which is how HideDragDrop knows there is nothing to remove.
        /// </summary>
        private static Adorner dragDropAdorner;
        /// <summary>
        /// Created by each constructed view but installed only while a drag image is shown, so
        /// mouse events arrive only during a drag.
        /// </summary>
        private static Hook mouseHook;
        private int m_windowWidth = 900;
        private int m_windowHeight = 675;
        private bool m_windowResizeable;
        private List<Seed> m_seedList;
        private List<CultureInfo> m_languageList;
        private Threading m_threadHelper;


        public Mainstream()
        {
            // The firmware label is cleared after the XAML loads, so it stays blank until
            // FirmwareVersionString is set.
            InitializeComponent();
            w_firmwareVersion.Content = string.Empty;
            // Created with global scope but not installed here; ShowDragDrop installs it.
            mouseHook = new Hook(HookType.WH_MOUSE_LL, HookScope.Global);
            mouseHook.HookInvoked += Event_MouseHook;
            m_threadHelper = new Threading();
            m_instance = this;
            ApplyLocalizationStrings();
        }

        #region events & delegates

        public event EventHandler ViewInitialized;
        public event EventHandler ViewUninitialized;
        public event EventHandler Close_Clicked;
        public event EventHandler Maximize_Clicked;
        public event EventHandler Minimize_Clicked;
        public event EventHandler ShowTips_Clicked;
        public event DownloadProfilesEventHandler DownloadProfiles_Clicked;
        public event DownloadSoftwareEventHandler DownloadSoftware_Clicked;
        public event ViewManualEventHandler ViewManual_Clicked;
        public event ContactUsEventHandler ContactUs_Clicked;
        public event EventHandler ProgrammingVisible_Changed;
        #endregion

        #region properties

        public static Mainstream Instance { get { return m_instance; } }
        public bool WindowResizeable { get { return m_windowResizeable; } set { m_windowResizeable = value; } }
        /// <summary>
        /// Both size setters discard their value, so the reported size stays 900 by 675 whatever
        /// the host assigns.
        /// </summary>
        public int WindowWidth { get { return m_windowWidth; } set { } }
        public int WindowHeight { get { return m_windowHeight; } set { } }

        public string DriverVersionString
        {
            get
            {
                return w_driverVersion.Content as string;
            }
            set
            {
                w_driverVersion.Content = value;
            }
        }

        public string SoftwareVersionString
        {
            get
            {
                return w_softwareVersion.Content as string;
            }
            set
            {
                w_softwareVersion.Content = value;
            }
        }

        public string FirmwareVersionString
        {
            get
            {
                return w_firmwareVersion.Content as string;
            }
            set
            {
                w_firmwareVersion.Content = value;
            }
        }

        public List<Seed> SeedList
        {
            get
            {
                return m_seedList;
            }
            // Assigning a list also pushes it to every tab whose content implements IShowSeedList;
            // tabs added later get it only on the next assignment.
            set
            {
                m_seedList = value;
                PopulateProductList();
            }
        }

        public WindowsFormsHost ProfileEditor
        {
            // Always null; this view exposes no editor host.
            get { return null; }
        }

        public List<CultureInfo> LanguageList
        {
            get { return m_languageList; }
            set { m_languageList = value; }
        }

        public TabControl Navigation { get { return w_navigation; } }
        /// <summary>
        /// Uses the plugged-in alias when Seeds reports a seed plugged in, otherwise the current
        /// alias.
        /// </summary>
        static internal Guid Alias { get { return Seeds.Instance.CurSeedPluggedIn ?Seeds.Instance.PluggedInAlias: Seeds.Instance.CurAlias; } }
        #endregion

         #region public methods

        #region static methods

        /// <summary>
        /// Writes the open profile back to its own path, but only when a path is set and the
        /// profile is dirty; otherwise it does nothing.
        /// </summary>
        public static void Save()
        {
            // no profile opened
            if (string.IsNullOrEmpty(ProfileDoc.Instance.Profile.Doc.Title.Path) ||
                !ProfileDoc.Instance.Profile.IsDirty)
                return;
            
            // OnSavingDoc is called with the path before the file is written to that same path.
            ProfileDoc.Instance.Profile.OnSavingDoc(ProfileDoc.Instance.Profile.Doc.Title.Path);
            ProfileDoc.Instance.Profile.Doc.File.Save(ProfileDoc.Instance.Profile.Doc.Title.Path);
        }

        public static void ShowDragDrop(ImageSource image)
        {
            // Removes any earlier drag image first, so at most one DragDropAdorner sits in the
            // layer.
            HideDragDrop();

            AdornerLayer windowLayer = AdornerLayer.GetAdornerLayer(Instance);

            // Without an adorner layer nothing is shown and the hook stays uninstalled.
            if (windowLayer == null)
                return;

            dragDropAdorner = new DragDropAdorner(Instance, image);
            windowLayer.Add(dragDropAdorner);
            // The large negative margin keeps the image out of view until the first hook event
            // moves it to the cursor.
            dragDropAdorner.Margin = new Thickness(-1000, -1000, 0, 0);

            // Installed last, after the adorner exists, because each hook event sets that
            // adorner's margin.
            mouseHook.Install();
        }

        public static void HideDragDrop()
        {
            // Returning here when no drag image is shown also skips uninstalling a hook that was
            // never installed.
            if (dragDropAdorner == null) return;

            // The hook is removed before the layer lookup, so mouse tracking stops even if the
            // adorner is not found.
            mouseHook.Uninstall();
            AdornerLayer windowLayer = AdornerLayer.GetAdornerLayer(Instance);

            if (windowLayer==null)
                return;

            // The field is cleared only once its adorner is found in this layer and removed.
            Adorner[] adorners = windowLayer.GetAdorners(Instance);
            foreach (Adorner adorner in adorners)
            {
                if (adorner != dragDropAdorner) continue;

                windowLayer.Remove(dragDropAdorner);
                dragDropAdorner = null;
                break;
            }
        }
        #endregion

        #region non-static methods

        /// <summary>
        /// Raises ViewInitialized, then registers for language changes and editor closing;
        /// Uninitialize raises ViewUninitialized and unregisters the same two handlers.
        /// </summary>
        public void Initialize(SaiNode.Schema.SD.Controller controller, SaiNode.Schema.SD.Profile profile)
        {
            if (ViewInitialized != null)
                ViewInitialized(this, null);

            EventsInstance.Events.LanguageChanged.Register(Event_LanguageChanged);
            EventsInstance.Events.EditorClosing.Register(Event_EditorClosing);
        }


        public void Uninitialize()
        {
            if (ViewUninitialized != null)
                ViewUninitialized(this, null);

            EventsInstance.Events.LanguageChanged.Unregister(Event_LanguageChanged);
            EventsInstance.Events.EditorClosing.Unregister(Event_EditorClosing);
        }

        /// <summary>
        /// Applies the single-section overload to each section in array order.
        /// </summary>
        public void SetupCommandSection(CommandSection[] sectionList)
        {
            foreach (CommandSection section in sectionList)
                SetupCommandSection(section);
        }

        /// <summary>
        /// Both drag start and drag stop route to UpdateDragDrop, which decides from args.Running;
        /// the DeleteMeAdorner adorns this view and its CreateNewAdorner can produce copies for
        /// other elements. Icons are converted from resources on every call.
        /// </summary>
        public void SetupCommandSection(CommandSection section)
        {
            CommandReceiverSetup rcvSetup = default(CommandReceiverSetup);

            rcvSetup.StartDragDrop = UpdateDragDrop;
            rcvSetup.StopDragDrop = UpdateDragDrop;
            rcvSetup.AddToolTip = AddToolTip;
            rcvSetup.DeleteMeAdorner = new DeleteMeAdorner(this);
            rcvSetup.FallbackImage = ImageHelpers.ConvertToBitmapSource(Properties.Resources.Fallback);
            rcvSetup.DefaultCommandIcon = ImageHelpers.ConvertToBitmapSource(Properties.Resources.DefaultCommandIcon);
            rcvSetup.MouseCommandIcon = ImageHelpers.ConvertToBitmapSource(Properties.Resources.Mouse);

            section.Setup(rcvSetup);
        }

        /// <summary>
        /// Has no body, so calling it from the constructor or on a language change changes nothing.
        /// </summary>
        public void ApplyLocalizationStrings()
        {
        }

        /// <summary>
        /// Clamps the index into 0..Items.Count before inserting: with three tabs, 7 becomes 3 and
        /// appends, -2 becomes 0 and prepends. The new tab gets the TabItem_Style1 style.
        /// </summary>
        public TabItem AddPage(int index)
        {
            TabItem newTab = new TabItem();

            if (index < 0)
                index = 0;

            if (index > w_navigation.Items.Count)
                index = w_navigation.Items.Count;

            w_navigation.Items.Insert(index, newTab);

            newTab.Style = Resources["TabItem_Style1"] as Style;

            return newTab;
        }

        /// <summary>
        /// Elements go into the main grid, so their Grid row and column settings apply there.
        /// </summary>
        public void AddUIElement(UIElement element)
        {
            w_mainGrid.Children.Add(element);
        }

        public void RemoveUIElement(UIElement element)
        {
            w_mainGrid.Children.Remove(element);
        }

        /// <summary>
        /// Raises Close_Clicked without saving, unlike the close button handler.
        /// </summary>
        public void Close()
        {
            if (Close_Clicked != null)
                Close_Clicked(this, null);
        }
        #endregion

        #endregion

        #region private methods

        /// <summary>
        /// Serves both start and stop callbacks: Running true shows the given image, false hides
        /// the current one.
        /// </summary>
        static private void UpdateDragDrop(object sender, DragDropEventArgs args)
        {
            if (args.Running)
                ShowDragDrop(args.Image);
            else
                HideDragDrop();
        }

        /// <summary>
        /// Only CommandReceiver senders get a tooltip, showing their section's command icon and
        /// name in the ToolTip_Style1 style.
        /// </summary>
        private void AddToolTip(object sender, EventArgs args)
        {
            var receiver = sender as CommandReceiver;

            if (receiver == null) return;

            ToolTip_Command tooltip = new ToolTip_Command();

            tooltip.ImageSource = receiver.CommandSection.CommandIcon;
            tooltip.Title = receiver.CommandSection.CommandName;

            receiver.ToolTip = 
                new ToolTip 
                { 
                    Content = tooltip, 
                    Style = (Style)Resources["ToolTip_Style1"]
                };
        }

        // mmm, mostly to suppress "unused" events warning
        private void RemoveCompilerWarnings()
        {
            ShowTips_Clicked(this, null);

            DownloadProfiles_Clicked(this, null);
            DownloadSoftware_Clicked(this, null);
            ViewManual_Clicked(this, null);
            ContactUs_Clicked(this, null);
            ProgrammingVisible_Changed(this, null);
        }
        #endregion

        #region helper methods

        /// <summary>
        /// Hands the current list, which may be null, to each tab content implementing
        /// IShowSeedList; other tabs are skipped.
        /// </summary>
        private void PopulateProductList()
        {
            foreach (TabItem tabItem in w_navigation.Items)
            {
                if (tabItem.Content is IShowSeedList)
                {
                    IShowSeedList shower = tabItem.Content as IShowSeedList;
                    shower.SeedList = m_seedList;
                    continue;
                }
            }
        }

        /// <summary>
        /// Converts the cursor's screen position to this control's coordinates and uses that point
        /// as the margin, so the image's top-left corner sits at the cursor. At unit DPI, a cursor
        /// at screen (500, 300) over a control whose top-left is at (100, 50) gives a margin of
        /// (400, 250).
        /// </summary>
        private void UpdateDragDropAdornerPosition()
        {
            System.Drawing.Point pos = System.Windows.Forms.Cursor.Position;

            Point pointAdjusted = PointFromScreen(new Point(pos.X, pos.Y));

            dragDropAdorner.Margin = new Thickness(pointAdjusted.X, pointAdjusted.Y, 0, 0);
        }
        #endregion

        #region event handlers

        /// <summary>
        /// Saves a dirty profile before raising Close_Clicked, so closing through this button keeps
        /// unsaved edits.
        /// </summary>
        private void Event_Close_Click(object sender, RoutedEventArgs e)
        {
            Save();
            if (Close_Clicked != null)
                Close_Clicked(this, null);
        }

        private void Event_Maximize_Click(object sender, RoutedEventArgs e)
        {
            if (Maximize_Clicked != null)
                Maximize_Clicked(this, null);
        }

        private void Event_Minimize_Click(object sender, RoutedEventArgs e)
        {
            if (Minimize_Clicked != null)
                Minimize_Clicked(this, null);
        }

        /// <summary>
        /// Goes through Save's checks, so nothing is written when no profile is open or it is
        /// unchanged.
        /// </summary>
        private void Event_EditorClosing(EventArgs args)
        {
            Save();
        }

        /// <summary>
        /// Runs for each mouse event while the hook is installed; the position update goes through
        /// m_threadHelper.MakeThreadSafe rather than running directly in the hook callback.
        /// </summary>
        private void Event_MouseHook(object sender, HookEventArgs e)
        {
			Threading.ThreadSafeDelegateNoArgs def = delegate
            {
                UpdateDragDropAdornerPosition();
            };
            
            m_threadHelper.MakeThreadSafe(def);
        }

        private void Event_LanguageChanged(NoArgs args)
        {
            ApplyLocalizationStrings();
        }
        #endregion
    }
}
