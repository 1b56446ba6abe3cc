// Stand-in for the host's string table (Pr0fileEditorForms.Localize), written from this project's callers:
// plain English words derived from each name.
namespace Pr0fileEditorForms
{
    public static class Localize
    {
        public static string About { get { return "About"; } }
        public static string ActionEditor_Clear_ToolTip { get { return "Action editor clear tool tip"; } }
        public static string ActionEditor_DeleteAction_ToolTip { get { return "Action editor delete action tool tip"; } }
        public static string ActionEditor_Macro_ToolTip { get { return "Action editor macro tool tip"; } }
        public static string ActionEditor_TreePip_ToolTip { get { return "Action editor tree pip tool tip"; } }
        public static string ActionEditor_UnbalancedCommand_PressesAndReleasesMissing_ToolTip { get { return "Action editor unbalanced command presses and releases missing tool tip"; } }
        public static string ActionEditor_UnbalancedCommand_PressesMissing_ToolTip { get { return "Action editor unbalanced command presses missing tool tip"; } }
        public static string ActionEditor_UnbalancedCommand_ReleasesMissing_ToolTip { get { return "Action editor unbalanced command releases missing tool tip"; } }
        public static string AddToFavorites { get { return "Add to favorites"; } }
        public static string Advanced { get { return "Advanced"; } }
        public static string Apply { get { return "Apply"; } }
        public static string ApplyAll { get { return "Apply all"; } }
        public static string Axes { get { return "Axes"; } }
        public static string Axis { get { return "Axis"; } }
        public static string Back { get { return "Back"; } }
        public static string BatteryLife { get { return "Battery life"; } }
        public static string Blue { get { return "Blue"; } }
        public static string Calibrated { get { return "Calibrated"; } }
        public static string Calibrating { get { return "Calibrating"; } }
        public static string Calibration { get { return "Calibration"; } }
        public static string Cancel { get { return "Cancel"; } }
        public static string Clear { get { return "Clear"; } }
        public static string Closed { get { return "Closed"; } }
        public static string Command { get { return "Command"; } }
        public static string CommandEditor_Cancel_ToolTip { get { return "Command editor cancel tool tip"; } }
        public static string CommandEditor_Image_ToolTip { get { return "Command editor image tool tip"; } }
        public static string CommandEditor_Name_ToolTip { get { return "Command editor name tool tip"; } }
        public static string CommandEditor_OK_ToolTip { get { return "Command editor OK tool tip"; } }
        public static string CommandEditor_PressEditor_ToolTip { get { return "Command editor press editor tool tip"; } }
        public static string CommandEditor_RecordDelays_ToolTip { get { return "Command editor record delays tool tip"; } }
        public static string CommandEditor_ReleaseEditor_ToolTip { get { return "Command editor release editor tool tip"; } }
        public static string CommandEditor_RepeatEditor_ToolTip { get { return "Command editor repeat editor tool tip"; } }
        public static string CommandEditor_SimpleAdvanced_ToolTip { get { return "Command editor simple advanced tool tip"; } }
        public static string CreateCustomCommand { get { return "Create custom command"; } }
        public static string CreateNew { get { return "Create new"; } }
        public static string Day { get { return "Day"; } }
        public static string Days { get { return "Days"; } }
        public static string Delete { get { return "Delete"; } }
        public static string DownloadDriverVersion { get { return "Download driver version {0}"; } }
        public static string DownloadProgress { get { return "Download progress {0}"; } }
        public static string DownloadSoftwareVersion { get { return "Download software version {0}"; } }
        public static string DownloadingDriverVersion { get { return "Downloading driver version {0}"; } }
        public static string DownloadingSoftwareVersion { get { return "Downloading software version {0}"; } }
        public static string DpiLedSleepTimer { get { return "Dpi led sleep timer"; } }
        public static string DpiLevel { get { return "Dpi level"; } }
        public static string DriverUpdateAvailable { get { return "Driver update available"; } }
        public static string DriverVersionReady { get { return "Driver version ready {0}"; } }
        public static string Dynamic { get { return "Dynamic"; } }
        public static string EstimatedTimeRemaining { get { return "Estimated time remaining"; } }
        public static string FileOpenFailed { get { return "File open failed"; } }
        public static string Full { get { return "Full"; } }
        public static string GalraZoDefault { get { return "Galra zo default"; } }
        public static string Green { get { return "Green"; } }
        public static string High { get { return "High"; } }
        public static string HorizontalScroll { get { return "Horizontal scroll"; } }
        public static string HorizontalScrollLeft { get { return "Horizontal scroll left"; } }
        public static string HorizontalScrollRight { get { return "Horizontal scroll right"; } }
        public static string Hour { get { return "Hour"; } }
        public static string Hours { get { return "Hours"; } }
        public static string Import { get { return "Import"; } }
        public static string Install { get { return "Install"; } }
        public static string Language { get { return "Language"; } }
        public static string LinkAxis { get { return "Link axis"; } }
        public static string LinkToProgram { get { return "Link to program"; } }
        public static string Low { get { return "Low"; } }
        public static string Max { get { return "Max"; } }
        public static string Medium { get { return "Medium"; } }
        public static string Min { get { return "Min"; } }
        public static string Minute { get { return "Minute"; } }
        public static string Minutes { get { return "Minutes"; } }
        public static string Mode { get { return "Mode"; } }
        public static string Mouse { get { return "Mouse"; } }
        public static string MouseAxisSensitivity { get { return "Mouse axis sensitivity"; } }
        public static string MouseResponseDpi { get { return "Mouse response DPI"; } }
        public static string MouseX { get { return "Mouse x"; } }
        public static string MouseY { get { return "Mouse y"; } }
        public static string Name { get { return "Name"; } }
        public static string NoDelays { get { return "No delays"; } }
        public static string OK { get { return "OK"; } }
        public static string Off { get { return "Off"; } }
        public static string On { get { return "On"; } }
        public static string Open { get { return "Open"; } }
        public static string PlaybackMode { get { return "Playback mode"; } }
        public static string Press { get { return "Press"; } }
        public static string Print { get { return "Print"; } }
        public static string RGB { get { return "RGB"; } }
        public static string RecordDelays { get { return "Record delays"; } }
        public static string Red { get { return "Red"; } }
        public static string Release { get { return "Release"; } }
        public static string RemoveFromFavorites { get { return "Remove from favorites"; } }
        public static string RemoveLinkTo { get { return "Remove link to {0}"; } }
        public static string Rename { get { return "Rename"; } }
        public static string Repeat { get { return "Repeat"; } }
        public static string Reset { get { return "Reset"; } }
        public static string SetAsDefault { get { return "Set as default"; } }
        public static string Simple { get { return "Simple"; } }
        public static string SoftwareUpdateAvailable { get { return "Software update available"; } }
        public static string SoftwareVersionReady { get { return "Software version ready {0}"; } }
        public static string Swatch { get { return "Swatch"; } }
        public static string Test { get { return "Test"; } }
        public static string TimeEditor { get { return "Time editor"; } }
        public static string Timing { get { return "Timing"; } }
        public static string TypeDelay { get { return "Type delay"; } }
        public static string Untitled { get { return "Untitled"; } }
        public static string Year { get { return "Year"; } }
        public static string Years { get { return "Years"; } }
        public static string YourDriverIsUpToDate { get { return "Your driver is up to date"; } }
        public static string YourSoftwareIsUpToDate { get { return "Your software is up to date"; } }
    }
}
