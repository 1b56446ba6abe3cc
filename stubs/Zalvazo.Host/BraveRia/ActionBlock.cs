// Stand-in for the host's profile schema library (BraveRia.Schema.SD), written from this project's callers.
namespace BraveRia.Schema.SD.ActionBlock
{
    /// <summary>How an action block plays: once, or repeated while the control is held.</summary>
    public enum EnumPlaybackType
    {
        SinglePerformance,
        Repeated
    }
}
