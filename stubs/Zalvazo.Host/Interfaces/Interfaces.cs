// Stand-in for the host's library (Zalvazo.Interfaces), written from this project's callers.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Zalvazo.DeviceSeeds;

namespace Zalvazo.Interfaces
{
    public delegate void DownloadProfilesEventHandler(object sender, EventArgs args);
    public delegate void DownloadSoftwareEventHandler(object sender, EventArgs args);
    public delegate void ViewManualEventHandler(object sender, EventArgs args);
    public delegate void ContactUsEventHandler(object sender, EventArgs args);

    /// <summary>The main view that the host program loads from a branding plug-in.</summary>
    public interface IApplicationView
    {
        event EventHandler Close_Clicked;
        event EventHandler Maximize_Clicked;
        event EventHandler Minimize_Clicked;

        string DriverVersionString { get; set; }
        string SoftwareVersionString { get; set; }
        string FirmwareVersionString { get; set; }
        int WindowWidth { get; set; }
        int WindowHeight { get; set; }

        void Initialize(SaiNode.Schema.SD.Controller controller, SaiNode.Schema.SD.Profile profile);
        void Uninitialize();
        TabItem AddPage(int index);
        void AddUIElement(UIElement element);
    }

    /// <summary>A page that shows the host's list of products.</summary>
    public interface IShowSeedList
    {
        List<Seed> SeedList { get; set; }
    }

    /// <summary>An adorner that can make a copy of itself for another element.</summary>
    public interface ISelfCreatingAdorner
    {
        Adorner CreateNewAdorner(UIElement adornedElement);
    }
}
