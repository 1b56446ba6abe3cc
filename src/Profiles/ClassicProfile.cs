/*
 * Holds one profile file's command context menu and keeps it in step with the shared profile
 * document, the registry's startup profile and the program links stored for that file. Callers
 * first set the style and template properties, then call SetupFinished, which applies them, wires
 * the item clicks, builds the menu and registers for application events; Dispose undoes those
 * subscriptions. Filename must be set before LinkCollection, because the collection setter looks
 * up links by the current file. LinkCollection should also come after SetupFinished, because
 * building the menu clears every item, including link items added earlier. The static Load and
 * Save work on the single ProfileDoc document, so instance commands such as Load and Reset change
 * whatever file that document holds.
 */
using Pr0fileEditorForms;
using Zalvazo.CustomArgs;
using Zalvazo.Helpers;
using Zalvazo.ProfileEditorControl;
using Zalvazo.ProfileLinking;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zalvazo.ProfileEvents;

namespace Zalvazo.Branding.Mainstream.Profiles
{
	public class ClassicProfile: IDisposable
	{
		/// <summary>
		/// Raised with null arguments only when the Rename item is clicked while visible; the
		/// subscriber does the actual renaming.
		/// </summary>
		public event EventHandler<EventArgs> Rename;

		#region Constructor/Destructor

		/// <summary>
		/// Only creates the menu and its items; they have no headers, styles or click handlers
		/// until SetupFinished.
		/// </summary>
		public ClassicProfile()
		{
			CommandContextMenu = new System.Windows.Controls.ContextMenu();

			MenuItem_LinkToProgram = new System.Windows.Controls.MenuItem();
			MenuItem_SetAsDefault = new System.Windows.Controls.MenuItem();
			MenuItem_Apply = new System.Windows.Controls.MenuItem();
			MenuItem_Reset = new System.Windows.Controls.MenuItem();
			MenuItem_Rename = new System.Windows.Controls.MenuItem();
			MenuItem_Delete = new System.Windows.Controls.MenuItem();
			MenuItem_Print = new System.Windows.Controls.MenuItem();
			MenuItem_Test = new System.Windows.Controls.MenuItem();
		}

		/// <summary>
		/// Dispose is guarded by m_disposed, so running it again after an explicit Dispose does
		/// nothing. The finalizer's thread may not touch the menus, so it disposes only where it has
		/// their thread.
		/// </summary>
		~ClassicProfile()
		{
			if ( CommandContextMenu.CheckAccess() )
				Dispose();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Write-only text that Reset writes over the file as it is; while it is null, Reset builds
		/// a new empty document instead.
		/// </summary>
		public string DefaultProfile { set { m_resetProfile = value; } }
		internal Style ToolTipStyle { get; set; }
		internal Style MenuItemStyle { get; set; }
		internal Style ContextMenuStyle { get; set; }
		internal Style SeparatorStyle { get; set; }
		internal System.Windows.Controls.ControlTemplate MenuItemTemplate { get; set; }

		#endregion

		#region Internal Properties

		internal System.Windows.Controls.ContextMenu CommandMenu { get { return CommandContextMenu; } }

		internal FontFamily FontFamily
		{
			get { return CommandContextMenu.FontFamily; }
			set { CommandContextMenu.FontFamily = value; }
		}

		internal ProfileLinkCollection LinkCollection
		{
			get { return m_profileLinkCollection; }
			// Unsubscribes from the old collection first, so a replaced collection's add and
			// remove events no longer reach this profile.
			set
			{
				if ( m_profileLinkCollection != null )
				{
					m_profileLinkCollection.ProfileLinkAdded -= new EventHandler<ProfileLinkEventArgs>( Event_ProfileLink_Added );
					m_profileLinkCollection.ProfileLinkRemoved -= new EventHandler<ProfileLinkEventArgs>( Event_ProfileLink_Removed );
				}

				m_profileLinkCollection = value;

				if ( m_profileLinkCollection != null )
				{
					m_profileLinkCollection.ProfileLinkAdded += new EventHandler<ProfileLinkEventArgs>( Event_ProfileLink_Added );
					m_profileLinkCollection.ProfileLinkRemoved += new EventHandler<ProfileLinkEventArgs>( Event_ProfileLink_Removed );
					// Looks links up by m_filename, so this loads the wrong links if Filename has
					// not been set yet.
					ProfileLinkList = m_profileLinkCollection.FindProfile( m_filename );
				}
				else
					ProfileLinkList = null;
			}
		}

		internal List<ProfileLink> ProfileLinkList
		{
			get { return m_profileLinkList; }
			// Removes only the menu items this profile made for links, then adds one item per
			// link; a null value becomes an empty list, so the getter never returns null.
			set
			{
				foreach( System.Windows.Controls.MenuItem menuItem in m_myProfileLinkMenuItems )
					CommandContextMenu.Items.Remove( menuItem );
				m_myProfileLinkMenuItems.Clear();

				m_profileLinkList = value;
				if ( m_profileLinkList != null )
				{
					foreach( ProfileLink link in m_profileLinkList )
						AddNewProfileLinkToContextMenu( link );
				}
				else
					m_profileLinkList = new List<ProfileLink>();
			}
		}

		[Category( "Profile" )]
		[DisplayName( "Name" )]
		internal string ProfileName
		{
			// Falls back to the file name: with no name set, "C:\Profiles\Race.prf" gives "Race".
			get
			{
				if ( string.IsNullOrEmpty( m_profileName ) )
					return System.IO.Path.GetFileNameWithoutExtension( m_filename );
				else
					return m_profileName;
			}
			// A set name hides Rename and Delete, and an empty one shows them; IsRenameable reads
			// that same visibility.
			set
			{
				m_profileName = value;
				if ( string.IsNullOrEmpty( m_profileName ) )
				{
					MenuItem_Rename.Visibility = System.Windows.Visibility.Visible;
					MenuItem_Delete.Visibility = System.Windows.Visibility.Visible;
				}
				else
				{
					MenuItem_Rename.Visibility = System.Windows.Visibility.Collapsed;
					MenuItem_Delete.Visibility = System.Windows.Visibility.Collapsed;
				}
			}
		}

		[Category( "Profile" )]
		[DisplayName( "Filename of the profile that this user control represents" )]
		internal string Filename
		{
			get { return m_filename; }
			set
			{
				// Re-reads the registry's startup profile so the default check mark matches the
				// new file.
				m_filename = value;
				UpdateDefaultProfileFromRegistry();
			}
		}

		internal bool IsRenameable { get { return MenuItem_Rename.Visibility == System.Windows.Visibility.Visible; } }

		#endregion

		#region Protected Properties

		protected System.Windows.Controls.ContextMenu CommandContextMenu { get; set; }
		protected System.Windows.Controls.MenuItem MenuItem_LinkToProgram { get; set; }
		protected System.Windows.Controls.MenuItem MenuItem_SetAsDefault { get; set; }
		protected System.Windows.Controls.MenuItem MenuItem_Apply { get; set; }
		protected System.Windows.Controls.MenuItem MenuItem_Reset { get; set; }
		protected System.Windows.Controls.MenuItem MenuItem_Rename { get; set; }
		protected System.Windows.Controls.MenuItem MenuItem_Delete { get; set; }
		protected System.Windows.Controls.MenuItem MenuItem_Print { get; set; }
		protected System.Windows.Controls.MenuItem MenuItem_Test { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Shows the wait cursor while the file opens into the shared document. A false result is
		/// reported, a true one calls OnNewDoc, and any exception is shown in a box; the cursor is
		/// restored in every case.
		/// </summary>
		public static void Load( string filename )
		{
			try
			{
				Mainstream.Instance.Cursor = Cursors.Wait;
				if( !ProfileDoc.Instance.Profile.Doc.File.Open( filename ) )
				{
					MessageBox.Show( Localize.FileOpenFailed, "Load: Error" );
				}
				else
				{
					ProfileDoc.Instance.Profile.OnNewDoc();
				}
			}
			catch( Exception ex )
			{
				Zalvazo.MessageBox.RtlAwareMessageBox.MessageBoxOK( ex.Message, "Load: Error" );
			}
			finally
			{
				Mainstream.Instance.Cursor = Cursors.Arrow;
			}
		}

		/// <summary>
		/// Does nothing unless a document is loaded and has a path; OnSavingDoc runs before the
		/// file is written, and the save command is broadcast only after the write.
		/// </summary>
		public static void Save()
		{
			if( ProfileDoc.Instance.Profile.IsProfileLoaded &&
				!String.IsNullOrEmpty( ProfileDoc.Instance.Profile.Doc.Title.Path ) )
			{
				ProfileDoc.Instance.Profile.OnSavingDoc( ProfileDoc.Instance.Profile.Doc.Title.Path );
				ProfileDoc.Instance.Profile.Doc.File.Save( ProfileDoc.Instance.Profile.Doc.Title.Path );

				ProfileEvents.EventsInstance.Events.Command_SaveProfile.Broadcast( null );
			}
		}

		public virtual void Delete()
		{
			try
			{
				// Iterates a copy, so the loop stays valid if Event_ProfileLink_Removed edits
				// ProfileLinkList while it runs.
				foreach( ProfileLink link in ProfileLinkList.ToArray() )
					m_profileLinkCollection.Remove( link );
				// Without a link collection there are no links to remove or save.
				if ( m_profileLinkCollection != null )
					m_profileLinkCollection.Save();
				// A failed save is shown and skips both the broadcast and Dispose, so the profile
				// stays.
				ProfileEvents.EventsInstance.Events.Command_DeleteProfile.Broadcast( new DeleteProfileEventArgs( m_filename ) );

				// Runs last, after the delete has been broadcast, so event subscribers still see a
				// live profile.
				Dispose();
			}
			catch( Exception ex )
			{
				Zalvazo.MessageBox.RtlAwareMessageBox.MessageBoxOK( ex.Message, "Delete: Error" );
			}
		}

        public virtual void Reset()
        {
            // With no reset text, the current document is saved first, since File.New replaces it.
            // A blank document is then given this file's path and written over the file.
            if (m_resetProfile == null)
            {
                Save();
                ProfileDoc.Instance.Profile.Doc.File.New();

                ProfileDoc.Instance.Profile.Doc.Title.Path = m_filename;
                ProfileDoc.Instance.Profile.OnNewDoc();
                ProfileDoc.Instance.Profile.OnSavingDoc(m_filename);
                ProfileDoc.Instance.Profile.Doc.File.Save(m_filename);
            }
            else
            {
                // The false argument overwrites the file instead of appending to it.
                var writer = new System.IO.StreamWriter(m_filename, false);
                writer.Write(m_resetProfile);
                writer.Flush();
                writer.Close();

                // The written text is reopened through the shared document, so an unreadable reset
                // text is reported here.
                if (!ProfileDoc.Instance.Profile.Doc.File.Open(m_filename))
                {
                    Zalvazo.MessageBox.RtlAwareMessageBox.MessageBoxOK(Localize.FileOpenFailed, "SaveCleanProfile: Error");
                }
                else
                {
                    ProfileDoc.Instance.Profile.OnNewDoc();
                }
            }

            // Assigning the same name again only reruns the registry check for the default mark.
            Filename = m_filename;
        }

        public virtual void Apply()
		{
			ProfileEvents.EventsInstance.Events.Command_ActivateProfile.Broadcast( new NoArgs() );
		}

		public virtual void Print()
		{
			ProfileEvents.EventsInstance.Events.Command_PrintProfile.Broadcast( new NoArgs() );
		}
		public virtual void Load()
		{
			// Ordinal comparison of the paths: if another file is in the document, it is saved
			// before this one replaces it; reopening the same file skips that save.
			if( string.CompareOrdinal( ProfileDoc.Instance.Profile.Doc.Title.Path, m_filename ) != 0 )
				Save();

			Load( m_filename );
		}

		/// <summary>
		/// Mirrors the subscriptions made in SetupFinished; removing new delegates works because
		/// delegates compare equal when they have the same target and method. m_disposed makes a
		/// second call, for example from the finalizer, do nothing.
		/// </summary>
		public virtual void Dispose()
		{
			if ( m_disposed )
				return;

			MenuItem_LinkToProgram.Click -= new RoutedEventHandler( Event_LinkToProgram_Click );
			MenuItem_SetAsDefault.Click -= new RoutedEventHandler( Event_SetAsDefault_Click );
			MenuItem_Apply.Click -= new RoutedEventHandler( Event_Apply_Click );
			MenuItem_Reset.Click -= new RoutedEventHandler( Event_Reset_Click );
			MenuItem_Rename.Click -= new RoutedEventHandler( Event_Rename_Click );
			MenuItem_Delete.Click -= new RoutedEventHandler( Event_Delete_Click );
			MenuItem_Print.Click -= new RoutedEventHandler( Event_Print_Click );
			MenuItem_Test.Click -= new RoutedEventHandler( Event_Test_Click );

			CommandContextMenu.Opened -= new RoutedEventHandler( Event_ContextMenu_Opened );
			ProfileEvents.EventsInstance.Events.ProfileButtonActivatedChanged.Unregister( Event_ProfileButtonActivatedChanged );
			ProfileEvents.EventsInstance.Events.StartupProfileChanged.Unregister( Event_StartupProfileChanged );

			ProfileEvents.EventsInstance.Events.DeviceChanged.Unregister( Event_DeviceChanged );
			ProfileEvents.EventsInstance.Events.LanguageChanged.Unregister( Event_LanguageChanged );

			if ( m_profileLinkCollection != null )
			{
				m_profileLinkCollection.ProfileLinkAdded -= new EventHandler<ProfileLinkEventArgs>( Event_ProfileLink_Added );
				m_profileLinkCollection.ProfileLinkRemoved -= new EventHandler<ProfileLinkEventArgs>( Event_ProfileLink_Removed );
			}

			m_disposed = true;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Returns a fresh instance with no file, styles or links; nothing is copied from this one.
		/// </summary>
		internal virtual ClassicProfile Clone()
		{
			return new ClassicProfile();
		}

		internal virtual void SetupFinished()
		{
			// Styles are copied from the style properties at this moment, so those properties must
			// be set before this call.
			SetStyles();

			MenuItem_LinkToProgram.Click += new RoutedEventHandler( Event_LinkToProgram_Click );
			MenuItem_SetAsDefault.Click += new RoutedEventHandler( Event_SetAsDefault_Click );
			MenuItem_Apply.Click += new RoutedEventHandler( Event_Apply_Click );
			MenuItem_Reset.Click += new RoutedEventHandler( Event_Reset_Click );
			MenuItem_Rename.Click += new RoutedEventHandler( Event_Rename_Click );
			MenuItem_Delete.Click += new RoutedEventHandler( Event_Delete_Click );
			MenuItem_Print.Click += new RoutedEventHandler( Event_Print_Click );
			MenuItem_Test.Click += new RoutedEventHandler( Event_Test_Click );
			// As a checkable item, a click toggles IsChecked before Click is raised, so
			// Event_SetAsDefault_Click sees the state the user asked for.
			MenuItem_SetAsDefault.IsCheckable = true;

			SetupCommandContextMenu();
			UpdateMenuOptionsStatus();

			CommandContextMenu.Opened += new RoutedEventHandler( Event_ContextMenu_Opened );
			ProfileEvents.EventsInstance.Events.ProfileButtonActivatedChanged.Register( Event_ProfileButtonActivatedChanged );
			ProfileEvents.EventsInstance.Events.StartupProfileChanged.Register( Event_StartupProfileChanged );

			ProfileEvents.EventsInstance.Events.DeviceChanged.Register( Event_DeviceChanged );
			ProfileEvents.EventsInstance.Events.LanguageChanged.Register( Event_LanguageChanged );
		}

		/// <summary>
		/// Saves only when Add returns true. The menu item is not made here; it comes from the
		/// collection's ProfileLinkAdded event. LinkCollection must be set first.
		/// </summary>
		internal void AddNewProfileLink( ProfileLink newLink )
		{
			if( m_profileLinkCollection.Add( newLink ) )
				m_profileLinkCollection.Save();
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Also rewrites the headers of existing link items; it runs when the menu is built and on
		/// every LanguageChanged event.
		/// </summary>
		protected virtual void ApplyLocalizationStrings()
		{
			foreach( System.Windows.Controls.MenuItem menuItem in m_myProfileLinkMenuItems )
				SetProfileLinkContextMenuText( menuItem );

			MenuItem_LinkToProgram.Header = Localize.LinkToProgram;
			MenuItem_SetAsDefault.Header = Localize.SetAsDefault;
			MenuItem_Apply.Header = Localize.Apply;
			MenuItem_Reset.Header = Localize.Reset;
			MenuItem_Rename.Header = Localize.Rename;
			MenuItem_Delete.Header = Localize.Delete;
			MenuItem_Print.Header = Localize.Print;
			MenuItem_Test.Header = Localize.Test;
		}

		protected virtual void SetStyles()
		{
			CommandContextMenu.Style = ContextMenuStyle;
			MenuItem_LinkToProgram.Style = MenuItemStyle;
			MenuItem_SetAsDefault.Style = MenuItemStyle;
			MenuItem_Apply.Style = MenuItemStyle;
			MenuItem_Reset.Style = MenuItemStyle;
			MenuItem_Rename.Style = MenuItemStyle;
			MenuItem_Delete.Style = MenuItemStyle;
			MenuItem_Print.Style = MenuItemStyle;
			MenuItem_Test.Style = MenuItemStyle;

			MenuItem_LinkToProgram.Template = MenuItemTemplate;
			MenuItem_SetAsDefault.Template = MenuItemTemplate;
			MenuItem_Apply.Template = MenuItemTemplate;
			MenuItem_Reset.Template = MenuItemTemplate;
			MenuItem_Rename.Template = MenuItemTemplate;
			MenuItem_Delete.Template = MenuItemTemplate;
			MenuItem_Print.Template = MenuItemTemplate;
			MenuItem_Test.Template = MenuItemTemplate;
		}

		protected virtual void SetupCommandContextMenu()
		{
			// Clears every item, link items included, so this should run before any links are
			// added.
			CommandContextMenu.Items.Clear();

			ApplyLocalizationStrings();

			// Link items are later inserted directly after this item, above the first separator.
			CommandContextMenu.Items.Add( MenuItem_LinkToProgram );
			CommandContextMenu.Items.Add( new System.Windows.Controls.Separator { Style = SeparatorStyle } );
			CommandContextMenu.Items.Add( MenuItem_SetAsDefault );
			CommandContextMenu.Items.Add( MenuItem_Apply );
			CommandContextMenu.Items.Add( MenuItem_Reset );
			CommandContextMenu.Items.Add( new System.Windows.Controls.Separator { Style = SeparatorStyle } );
			CommandContextMenu.Items.Add( MenuItem_Rename );
			CommandContextMenu.Items.Add( MenuItem_Delete );
			CommandContextMenu.Items.Add( MenuItem_Print );
			CommandContextMenu.Items.Add( MenuItem_Test );
		}
		#endregion

		#region Protected Event Handlers
		protected virtual void Event_LanguageChanged( NoArgs args )
		{
			ApplyLocalizationStrings();
		}

		protected virtual void Event_Delete_Click( object sender, System.Windows.RoutedEventArgs e )
		{
			Delete();
			e.Handled = true;
		}

		protected virtual void Event_Rename_Click( object sender, System.Windows.RoutedEventArgs e )
		{
			bool visible = MenuItem_Rename.Visibility == System.Windows.Visibility.Visible;
			if( !visible )
				return;
			if( Rename != null )
				Rename( this, null );
			e.Handled = true;
		}

		protected virtual void Event_Reset_Click( object sender, System.Windows.RoutedEventArgs e )
		{
			Reset();
			e.Handled = true;
		}

		protected virtual void Event_Apply_Click( object sender, System.Windows.RoutedEventArgs e )
		{
			Apply();
			e.Handled = true;
		}

		protected virtual void Event_SetAsDefault_Click( object sender, System.Windows.RoutedEventArgs e )
		{
			e.Handled = true;

			// Updates the registry to match the toggled check, and puts the check back when the
			// registry call fails.
			if( MenuItem_SetAsDefault.IsChecked )
			{
				// If setting the profile fails then don't show the check
				if( !Registry.SetStartupProfile( Mainstream.Alias, m_filename ) )
					MenuItem_SetAsDefault.IsChecked = false;
			}
			else
			{
				// If removing the profile fails then show the check
				if( !Registry.RemoveStartupProfile( Mainstream.Alias ) )
					MenuItem_SetAsDefault.IsChecked = true;
			}
		}

		protected virtual void Event_LinkToProgram_Click( object sender, System.Windows.RoutedEventArgs e )
		{
			Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
			openFileDialog.InitialDirectory = Folders.GetFolder( SafeNativeMethods.FolderID.DESKTOP );
			openFileDialog.DefaultExt = ".exe";
			openFileDialog.Filter = "(*.exe;*.lnk)|*.exe;*.lnk";
			bool? dlgResult = openFileDialog.ShowDialog();
			if( dlgResult == true )
			{
				// The link pairs the chosen program with this profile's file; a link whose Program
				// is empty is dropped.
				ProfileLink newLink = new ProfileLink( openFileDialog.FileName, m_filename );
				if( !String.IsNullOrEmpty( newLink.Program ) )
					AddNewProfileLink( newLink );
			}
			e.Handled = true;
		}

		protected virtual void Event_Print_Click( object sender, System.Windows.RoutedEventArgs e )
		{
			Print();
			e.Handled = true;
		}

		protected virtual void Event_Test_Click( object sender, System.Windows.RoutedEventArgs e )
		{
			ProfileEvents.EventsInstance.Events.Command_TestProfile.Broadcast( new NoArgs() );
			e.Handled = true;
		}
		#endregion

		#region Private Methods

		void SetProfileLinkContextMenuText( System.Windows.Controls.MenuItem item )
		{
			if( item == null )
				return;

			// A header with no link in Tag still gets the text, with an empty program name.
			ProfileLink link = item.Tag as ProfileLink;
			string programName = string.Empty;
			if( link != null )
			{
				if( !String.IsNullOrEmpty( link.Program ) )
					programName = System.IO.Path.GetFileNameWithoutExtension( link.Program );
			}
			// "C:\Games\race.exe" gives "race" as the name inserted into the localized text.
			item.Header = string.Format( Localize.RemoveLinkTo, ( string.IsNullOrEmpty( programName ) ? string.Empty : programName ) );
		}

		void AddNewProfileLinkToContextMenu( ProfileLink newLink )
		{
			System.Windows.Controls.MenuItem item = new System.Windows.Controls.MenuItem();
			item.Click += new RoutedEventHandler( Event_RemoveProfileToProgramLink );
			item.Tag = newLink;
			item.Style = MenuItemStyle;
			item.Template = MenuItemTemplate;
			SetProfileLinkContextMenuText( item );
			m_myProfileLinkMenuItems.Add( item );

			// The large icon goes on the tooltip and the small one on the item. Each icon handle
			// is destroyed only after it has been turned into a bitmap source.
			System.Drawing.Icon icon = FileIcon.GetFileIcon( newLink.Program, FileIcon.Size.Large );
			ToolTip_Command ctrl = new ToolTip_Command();
			ctrl.Title = System.IO.Path.GetFileNameWithoutExtension( newLink.Program );
			ctrl.Description = newLink.Program;
			item.ToolTip = new System.Windows.Controls.ToolTip { Content = ctrl, Style = ToolTipStyle };
			if( icon != null )
			{
				ImageSource imageSource = ImageHelpers.ConvertToBitmapSource( icon.ToBitmap() );
				ctrl.ImageSource = imageSource;
				FileIcon.DestroyIcon( icon );
			}

			icon = FileIcon.GetFileIcon( newLink.Program, FileIcon.Size.Small );
			if( icon != null )
			{
				ImageSource imageSource = ImageHelpers.ConvertToBitmapSource( icon.ToBitmap() );
				item.Icon = new System.Windows.Controls.Image { Source = imageSource };
				FileIcon.DestroyIcon( icon );
			}

			// Inserting at IndexOf + 1 puts the newest link first under Link To Program; if that
			// item is missing from the menu, IndexOf gives -1 and the link goes to the top.
			CommandContextMenu.Items.Insert( CommandContextMenu.Items.IndexOf( MenuItem_LinkToProgram ) + 1, item );
		}

		private void RemoveProfileLinkFromContextMenu( ProfileLink link )
		{
			foreach( System.Windows.Controls.MenuItem menuItem in m_myProfileLinkMenuItems.ToArray() )
			{
				ProfileLink item = menuItem.Tag as ProfileLink;
				// Matches by reference and removes only the first matching item.
				if( item == link )
				{
					m_myProfileLinkMenuItems.Remove( menuItem );
					CommandContextMenu.Items.Remove( menuItem );
					break;
				}
			}
		}

		void RemoveProfileToProgramLink( System.Windows.Controls.MenuItem menuItem)
		{
			if ( m_profileLinkCollection == null )
				return;
			if ( menuItem == null )
				return;
			ProfileLink link = menuItem.Tag as ProfileLink;
			// Only the collection is changed here; removing the menu item is left to
			// Event_ProfileLink_Removed.
			m_profileLinkCollection.Remove( link );
			m_profileLinkCollection.Save();
		}

		void UpdateDefaultProfileFromRegistry()
		{
			string defaultProfile = null;
			// When the registry read fails, the check mark keeps its previous state.
			if ( Registry.GetStartupProfile( Mainstream.Alias, out defaultProfile ) )
				SetDefaultProfileChecked( defaultProfile );
		}

		void SetDefaultProfileChecked( string profile )
		{
			// Compares case-sensitively: a stored "c:\a.prf" does not match "C:\A.prf", so the
			// item stays unchecked.
			if ( String.IsNullOrEmpty( profile ) )
				MenuItem_SetAsDefault.IsChecked = false;
			else if ( string.Compare( profile, m_filename, false, System.Globalization.CultureInfo.InvariantCulture ) == 0 )
				MenuItem_SetAsDefault.IsChecked = true;
			else
				MenuItem_SetAsDefault.IsChecked = false;
		}

		void UpdateMenuOptionsStatus()
		{
			// Test and Apply are enabled only while CurSeedPluggedIn is true; this is checked
			// again on every ProfileButtonActivatedChanged event.
			if ( Zalvazo.DeviceSeeds.Seeds.Instance.CurSeedPluggedIn )
			{
				MenuItem_Test.IsEnabled = true;
				MenuItem_Apply.IsEnabled = true;
			}
			else
			{
				MenuItem_Test.IsEnabled = false;
				MenuItem_Apply.IsEnabled = false;
			}
		}

		private void Event_RemoveProfileToProgramLink( object sender, System.Windows.RoutedEventArgs e )
		{
			RemoveProfileToProgramLink( sender as System.Windows.Controls.MenuItem );
			e.Handled = true;
		}

		void Event_ProfileButtonActivatedChanged( ProfileButtonActivatedChanged args )
		{
			UpdateMenuOptionsStatus();
		}

		void Event_StartupProfileChanged( StartupProfileChangedEventArgs args )
		{
			// Startup profile changes for other aliases are ignored.
			if ( args.Alias != Mainstream.Alias ) return;
			SetDefaultProfileChecked( args.Profile );
		}

		void Event_DeviceChanged( DeviceChangedArgs args )
		{
			UpdateDefaultProfileFromRegistry();
		}

		void Event_ProfileLink_Added( object sender, ProfileLinkEventArgs args )
		{
			// Only links for this file are shown, matched case-sensitively; links for other
			// profiles arrive here too, because every profile listens to the shared collection.
			if ( string.Compare( args.Link.Profile, m_filename, false, System.Globalization.CultureInfo.InvariantCulture ) == 0 )
			{
				ProfileLinkList.Add( args.Link );
				AddNewProfileLinkToContextMenu( args.Link );
			}
		}

		void Event_ProfileLink_Removed( object sender, ProfileLinkEventArgs args )
		{
			// Iterates a copy because the matching link is removed from the list inside the loop.
			foreach( ProfileLink item in ProfileLinkList.ToArray() )
			{
				if( item == args.Link )
				{
					ProfileLinkList.Remove( item );
					RemoveProfileLinkFromContextMenu( item );
					break;
				}
			}
		}

		void Event_ContextMenu_Opened( object sender, System.Windows.RoutedEventArgs e )
		{
			string defaultProfile = string.Empty;
			if ( Registry.GetStartupProfile( Mainstream.Alias, out defaultProfile ) )
			{
				// If the registry names "B.prf" while this file is "A.prf" and its item is
				// checked, the marks disagree and the broadcast below corrects them.
				bool isDefaultProfile = ( string.Compare( m_filename, defaultProfile ) == 0 );

				// Broadcasting updates every profile's check mark from the registry value whenever
				// this menu's check mark disagrees with it.
				if ( ( MenuItem_SetAsDefault.IsChecked && !isDefaultProfile ) ||
					 ( !MenuItem_SetAsDefault.IsChecked && isDefaultProfile ) )
					// Checks the stored default and unchecks every other profile
					ProfileEvents.EventsInstance.Events.StartupProfileChanged.Broadcast( new StartupProfileChangedEventArgs( Mainstream.Alias, defaultProfile ) );
			}
		}
		#endregion

        #region Private Members
        /// <summary>
        /// Tracks only the link items this profile added, so rebuilding the list or refreshing the
        /// language touches nothing else in the menu.
        /// </summary>
        private System.Collections.Generic.List<System.Windows.Controls.MenuItem> m_myProfileLinkMenuItems = new System.Collections.Generic.List<System.Windows.Controls.MenuItem>();
        private Zalvazo.ProfileLinking.ProfileLinkCollection m_profileLinkCollection;
        /// <summary>
        /// Starts empty, and the ProfileLinkList setter replaces null with an empty list, so loops
        /// over it need no null check.
        /// </summary>
        private List<ProfileLink> m_profileLinkList = new List<ProfileLink>();
        private string m_profileName;
        private string m_filename;
        string m_resetProfile;
		private bool m_disposed = false;
        #endregion
    }
}
