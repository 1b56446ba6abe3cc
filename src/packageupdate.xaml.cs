/*
 * Checks a downloaded package list for newer software and driver installers, shows the result, and
 * downloads and starts an installer when its button is clicked. CheckForUpdatedPackage queues a
 * request and, when the data URL differs from the last one, reads the list on a background thread.
 * Event_PackageDataReceived then answers and empties the queue, raising UpdateInformation once per
 * request. Each package moves from UpToDate or UpdateAvailble to Downloading on click, then to
 * Install on success or back to UpdateAvailble on failure. UpdateInterface redraws both panels
 * from these two statuses, and Initialize must run first so download progress redraws them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Controls;
using Zalvazo.Internet;
using Zalvazo.Helpers;
using System.Threading;
using Pr0fileEditorForms;
using System.Windows;
using System.Diagnostics;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for packageupdate.xaml
    /// </summary>
    public partial class PackageUpdate : UserControl
    {
        /// <summary>
        /// UpToDate is the first member, so both status fields read as up to date until a check
        /// says otherwise.
        /// </summary>
        private enum PackageStatus
        {
            UpToDate, Downloading, UpdateAvailble, Install
        }

        public enum PackageType
        {
            Software, Driver
        }


        /// <summary>
        /// One queued check, held until package data is available to answer it.
        /// </summary>
        private class UpdateInfo
        {
            internal uint Vid
            {
                get;
                set;
            }

            internal uint Pid
            {
                get;
                set;
            }

            internal Version CurrentVersion { get; set; }
            /// <summary>
            /// The installer kind for this process's bitness, passed to PackageUpdater to pick the
            /// matching entry in the data.
            /// </summary>
            internal PackageUpdater.PackageType SubPackageType { get; set; }
            internal PackageType PackageType { get; set; }
        }

        private PackageStatus m_driverStatus;
        private PackageStatus m_softwareStatus;

        /// <summary>
        /// Shown in the button and label text; replaced by each check result for that package kind.
        /// </summary>
        private Version m_newSoftwareVersion = new Version( 0, 0, 0, 0 );
        private Version m_newDriverVersion = new Version( 0, 0, 0, 0 );

        /// <summary>
        /// Download addresses returned by the last check, used when the download button is clicked.
        /// </summary>
        private Uri m_newDriverDownload;
        private Uri m_newSoftwareDownload;

        /// <summary>
        /// Each downloader's Tag holds the temp file it writes to; the Install click runs that file
        /// and Uninitialize deletes it.
        /// </summary>
        private Downloader m_softwareDownload = new Downloader();
        private Downloader m_driverDownload = new Downloader();

        /// <summary>
        /// Lines read by the background thread; null or empty counts as a failed read.
        /// </summary>
        private List<String> m_data;

        /// <summary>
        /// Stays null until the first read starts; its IsAlive tells whether a later request must
        /// wait for data.
        /// </summary>
        private Thread m_getPackageData = null;
        private Helpers.Threading m_threadHelper = new Helpers.Threading();
        /// <summary>
        /// Starts empty, so the first call with any non-empty URL starts a read.
        /// </summary>
        private String m_lastDataUrl = String.Empty;

        /// <summary>
        /// Requests waiting for data; Event_PackageDataReceived answers and removes each one.
        /// </summary>
        private List<UpdateInfo> m_updateRequestList = new List<UpdateInfo>();

        public PackageUpdate()
        {
            this.InitializeComponent();
        }


        public event EventHandler<UpdateInformationEventArgs> UpdateInformation;

        /// <summary>
        /// Redrawing re-reads every label text from Localize, so the current language is shown.
        /// </summary>
        public void ApplyLocalizationStrings()
        {
            UpdateInterface();
        }

        /// <summary>
        /// Subscribes the progress handlers; call once before any download is started.
        /// </summary>
        public void Initialize()
        {
            m_softwareDownload.DownloadProgress += new System.EventHandler(Event_SoftwareDownload_Progress);
            m_driverDownload.DownloadProgress += new System.EventHandler(Event_DriverDownload_Progress);
        }

        public void Uninitialize()
        {
            // Ask both downloads to stop before their handlers are removed and their files
            // deleted.
            m_softwareDownload.StopDownload = true;
            m_driverDownload.StopDownload = true;

            // A new delegate for the same method on the same object equals the one added in
            // Initialize, so this removes it.
            m_softwareDownload.DownloadProgress -= new System.EventHandler(Event_SoftwareDownload_Progress);
            m_driverDownload.DownloadProgress -= new System.EventHandler(Event_DriverDownload_Progress);

            // Any error while deleting the temp files is ignored so teardown finishes.
            try
            {
                if (!String.IsNullOrEmpty(m_driverDownload.Tag as string))
                {
                    System.IO.File.Delete(m_driverDownload.Tag as string);
                }

                if (!String.IsNullOrEmpty(m_softwareDownload.Tag as string))
                {
                    System.IO.File.Delete(m_softwareDownload.Tag as string);
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Queues a check for one device and package kind, then either starts a read of dataUrl or
        /// answers from data already read.
        /// </summary>
        public void CheckForUpdatedPackage(string dataUrl, uint vid, uint pid, Version currentVersion, PackageType packageType)
        {
            UpdateInfo updateRequest = new UpdateInfo();
            PackageUpdater.PackageType subPackageType = PackageUpdater.PackageType.UNKNOWN;

            switch (packageType)
            {
                case PackageType.Driver:
                    {
                        // The installer kind follows the bitness of the current environment.
                        if (GeneralHelpers.is64BitEnviroment())
                        {
                            subPackageType = PackageUpdater.PackageType.DRIVER_INSTALL_64BIT;
                        }
                        else
                        {
                            subPackageType = PackageUpdater.PackageType.DRIVER_INSTALL_32BIT;
                        }
                    }
                    break;

                case PackageType.Software:
                    {

                        if (GeneralHelpers.is64BitEnviroment())
                        {
                            subPackageType = PackageUpdater.PackageType.SOFTWARE_INSTALL_64BIT;
                        }
                        else
                        {
                            subPackageType = PackageUpdater.PackageType.SOFTWARE_INSTALL_32BIT;
                        }
                    }
                    break;
            }

            // A packageType other than Driver or Software keeps UNKNOWN, and the request is
            // dropped with no event raised.
            if (subPackageType == PackageUpdater.PackageType.UNKNOWN)
            {
                return;
            }

            updateRequest.Vid = vid;
            updateRequest.Pid = pid;
            updateRequest.CurrentVersion = currentVersion;
            updateRequest.SubPackageType = subPackageType;
            updateRequest.PackageType = packageType;

            m_updateRequestList.Add(updateRequest);

            // URLs differing only in letter case count as the same, so the data already read is
            // reused and no new thread starts.
            if (0 != String.Compare(m_lastDataUrl, dataUrl, true, System.Globalization.CultureInfo.InvariantCulture))
            {
                // don't have the data GRAB IT OR FAIL!
                m_lastDataUrl = dataUrl;

                StartPackageReadThread();
            }
            else
            {
                // we have the data check for updates
                if (!m_getPackageData.IsAlive)
                {
                    Event_PackageDataReceived();
                }
            }
        }

        /// <summary>
        /// Called after a read completes, or straight from CheckForUpdatedPackage when the data is
        /// already present.
        /// </summary>
        private void Event_PackageDataReceived()
        {
            bool failedToGetData = false;
            if (m_data == null)
            {
                failedToGetData = true;
            }
            else if (m_data.Count == 0)
            {
                failedToGetData = true;
            }

            UpdateInformationEventArgs information = null;
            // Loops over a copy because each request is removed from the list inside the loop.
            foreach (UpdateInfo info in m_updateRequestList.ToArray())
            {
                if (failedToGetData)
                {
                    // Without data every queued request is reported as having no update.
                    information = new UpdateInformationEventArgs(info.Vid, info.Pid, info.PackageType, false);

                    FireNewUpdateInformation(information);
                }
                else
                {
                    CheckPackageDataForUpdate(info);
                }

                // Each request is answered once and dropped, whatever the outcome.
                m_updateRequestList.Remove(info);
            }

            UpdateInterface();
        }

        private void CheckPackageDataForUpdate(UpdateInfo info)
        {
            PackageStatus status = PackageStatus.UpToDate;
            Version newVersion;
            // A non-null newVersion means the data lists a version newer than CurrentVersion.
            Uri downloadUrl = PackageUpdater.CheckForNewerVersion(info.Vid, info.Pid, info.CurrentVersion, info.SubPackageType, m_data, out newVersion);
            if (null != newVersion)
            {
                status = PackageStatus.UpdateAvailble;
            }

            // Results go to the driver or software fields, so a later check of the same kind
            // overwrites the earlier one.
            switch (info.SubPackageType)
            {
                case PackageUpdater.PackageType.DRIVER_INSTALL_32BIT:
                case PackageUpdater.PackageType.DRIVER_INSTALL_64BIT:
                    {                    
                        m_driverStatus = status;
                        m_newDriverVersion = newVersion;
                        m_newDriverDownload = downloadUrl;
                    }
                    break;

                case PackageUpdater.PackageType.SOFTWARE_INSTALL_32BIT:
                case PackageUpdater.PackageType.SOFTWARE_INSTALL_64BIT:
                    {
                        m_softwareStatus = status;
                        m_newSoftwareVersion = newVersion;
                        m_newSoftwareDownload = downloadUrl;
                    }
                    break;
            }

            // Listeners get true only when a newer version was found.
            FireNewUpdateInformation(new UpdateInformationEventArgs(info.Vid, info.Pid, info.PackageType, (status == PackageStatus.UpdateAvailble)));
        }

        private void FireNewUpdateInformation(UpdateInformationEventArgs args)
        {
            // No event is raised when nothing is subscribed.
            if (null != UpdateInformation)
            {
                UpdateInformation(this, args);
            }
        }

        /// <summary>
        /// Hides the button and progress controls of both panels, then shows only those the current
        /// status needs.
        /// </summary>
        private void UpdateInterface()
        {
            // Software package
            w_softwareUpdateButton.Visibility = Visibility.Hidden;
            w_softwareProgressLabel.Visibility = Visibility.Hidden;
            w_softwareProgressBar.Visibility = Visibility.Hidden;
            switch (m_softwareStatus)
            {
                case PackageStatus.UpToDate:
                    {
                        w_softwareUpdateLabel.Content = Localize.YourSoftwareIsUpToDate.ToUpper();
                    }
                    break;

                case PackageStatus.UpdateAvailble:
                    {
                        w_softwareUpdateLabel.Content = Localize.SoftwareUpdateAvailable.ToUpper();
                        w_softwareUpdateButton.Visibility = Visibility.Visible;
                        w_softwareUpdateButton.Content = String.Format(Localize.DownloadSoftwareVersion.ToUpper(), m_newSoftwareVersion.ToString());
                    }
                    break;

                case PackageStatus.Downloading:
                    {
                        w_softwareUpdateLabel.Content = String.Format(Localize.DownloadingSoftwareVersion.ToUpper(), m_newSoftwareVersion.ToString());
                        // Shows how many bytes have arrived so far; each progress event redraws
                        // this.
                        w_softwareProgressLabel.Content = String.Format(Localize.DownloadProgress.ToUpper(), GeneralHelpers.FormatBytesToString(m_softwareDownload.BytesDownloded));
                        w_softwareProgressBar.Visibility = Visibility.Visible;
                        w_softwareProgressLabel.Visibility = Visibility.Visible;
                    }
                    break;

                case PackageStatus.Install:
                    {
                        w_softwareUpdateLabel.Content = String.Format(Localize.SoftwareVersionReady.ToUpper(), m_newSoftwareVersion.ToString());
                        w_softwareUpdateButton.Content = Localize.Install.ToUpper();
                        w_softwareUpdateButton.Visibility = Visibility.Visible;
                    }
                    break;
            }

            // Driver package
            w_driverUpdateButton.Visibility = Visibility.Hidden;
            w_driverProgressLabel.Visibility = Visibility.Hidden;
            w_driverProgressBar.Visibility = Visibility.Hidden;
            switch (m_driverStatus)
            {
                case PackageStatus.UpToDate:
                    {
                        w_driverUpdateLabel.Content = Localize.YourDriverIsUpToDate.ToUpper();
                    }
                    break;

                case PackageStatus.UpdateAvailble:
                    {
                        w_driverUpdateLabel.Content = Localize.DriverUpdateAvailable.ToUpper();
                        w_driverUpdateButton.Visibility = Visibility.Visible;
                        w_driverUpdateButton.Content = String.Format(Localize.DownloadDriverVersion.ToUpper(), m_newDriverVersion.ToString());

                    }
                    break;

                case PackageStatus.Downloading:
                    {
                        w_driverUpdateLabel.Content = String.Format(Localize.DownloadingDriverVersion.ToUpper(), m_newDriverVersion.ToString());
                        w_driverProgressLabel.Content = String.Format(Localize.DownloadProgress.ToUpper(), GeneralHelpers.FormatBytesToString(m_driverDownload.BytesDownloded));
                        w_driverProgressBar.Visibility = Visibility.Visible;
                        w_driverProgressLabel.Visibility = Visibility.Visible;
                    }
                    break;

                case PackageStatus.Install:
                    {
                        w_driverUpdateLabel.Content = String.Format(Localize.DriverVersionReady.ToUpper(), m_newDriverVersion.ToString());
                        w_driverUpdateButton.Content = Localize.Install.ToUpper();
                        w_driverUpdateButton.Visibility = Visibility.Visible;
                    }
                    break;
            }
        }
        
        private void StartPackageReadThread()
        {
            // A new thread is started for each new data URL.
            m_getPackageData = new Thread(new ThreadStart(Thread_GetPackageData));
            m_getPackageData.Start();
        }

        private void Thread_GetPackageData()
        {
            // A background thread does not keep the process alive when the application exits.
            Thread.CurrentThread.IsBackground = true;
            Thread.CurrentThread.Name = "Thread_GetPackageData";
            // m_data is written here and read later by Event_PackageDataReceived.
            m_data = PackageUpdater.ReadUpdatePackageData(m_lastDataUrl);

            // Completion is handed to the threading helper rather than called directly on this
            // worker thread.
            m_threadHelper.MakeThreadSafe(Event_PackageDataReceived);
        }

        private void Event_SoftwareUpdateButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            switch (m_softwareStatus)
            {
                case PackageStatus.UpdateAvailble:
                    {
                        // Status is set before the download starts, so the redraw at the end of
                        // this handler shows the Downloading panel.
                        m_softwareStatus = PackageStatus.Downloading;

                        // A random name in the temp folder with ".exe", so the finished file can
                        // be started directly.
                        m_softwareDownload.Tag = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".exe");
                        m_softwareDownload.AsyncDownload(m_newSoftwareDownload, (string)m_softwareDownload.Tag, new System.EventHandler(Event_SoftwareDownloadFinished));
                    }
                    break;

                case PackageStatus.Install:
                    {
                        try
                        {
                            // Tag still holds the path the download wrote to.
                            ProcessStartInfo processInfo = new ProcessStartInfo((string)m_softwareDownload.Tag);
                            Process.Start(processInfo);

                            // Starting the software installer also closes the main window; the
                            // driver branch below leaves it open.
                            Mainstream.Instance.Close();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, Localize.Install);
                        }
                    }
                    break;
            }

            UpdateInterface();
        }

        private void Event_DriverUpdateButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            switch (m_driverStatus) 
            {
                case PackageStatus.UpdateAvailble :
                    {
                        m_driverStatus = PackageStatus.Downloading;

                        m_driverDownload.Tag = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".exe");
                        m_driverDownload.AsyncDownload(m_newDriverDownload, (string)m_driverDownload.Tag, new System.EventHandler(Event_DriverDownloadFinished));
                    }
                    break;

                case PackageStatus.Install :
                    {
                        try
                        {                        
                            ProcessStartInfo processInfo = new ProcessStartInfo((string)m_driverDownload.Tag);
                            Process.Start(processInfo);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, Localize.Install);
                        }
                    }
                    break;
            }

            UpdateInterface();
        }

        /// <summary>
        /// May run off the interface thread; success moves to Install, and failure returns to
        /// UpdateAvailble so the download button can be clicked again.
        /// </summary>
        private void Event_SoftwareDownloadFinished(object sender, EventArgs args)
        {
            if (m_softwareDownload.DownloadSuccess)
            {
                m_softwareStatus = PackageStatus.Install;
            }
            else
            {
                m_softwareStatus = PackageStatus.UpdateAvailble;
            }

            // Redraw goes through the threading helper because this handler is not called from the
            // control's own event handlers.
            m_threadHelper.MakeThreadSafe(UpdateInterface);
        }

        private void Event_DriverDownloadFinished(object sender, EventArgs args)
        {
            if (m_driverDownload.DownloadSuccess) 
            {
                m_driverStatus = PackageStatus.Install;
            }
            else
            {
                m_driverStatus = PackageStatus.UpdateAvailble;
            }

            m_threadHelper.MakeThreadSafe(UpdateInterface);
        }

        /// <summary>
        /// Every progress report redraws the panel, which refreshes the byte count.
        /// </summary>
        private void Event_SoftwareDownload_Progress(object sender, EventArgs args)
        {
            m_threadHelper.MakeThreadSafe(UpdateInterface);
        }

        private void Event_DriverDownload_Progress(object sender, EventArgs args)
        {
            m_threadHelper.MakeThreadSafe(UpdateInterface);
        }
    }    
}
