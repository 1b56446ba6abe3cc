// Stand-in for the host's control library (Zalvazo.ActionBlockEditor.ActionArtists), written from this
// project's callers: the settings of how the editor would draw actions. The stand-in draws none.
using System.Windows.Media;

namespace Zalvazo.ActionBlockEditor.ActionArtists
{
    public abstract class ActionArtist
    {
        public DefaultTimeArtist TimeArtist { get; set; }
    }

    public class KeyboardActionArtist : ActionArtist
    {
        public StrikeKeyArtist KeyArtist { get; set; }
        public StrikeKeyArtist KeyDownArtist { get; set; }
        public StrikeKeyArtist KeyUpArtist { get; set; }
    }

    public class MouseActionArtist : ActionArtist
    {
        public RatMouseArtist MouseArtist { get; set; }
        public RatMouseArtist MouseDownArtist { get; set; }
        public RatMouseArtist MouseUpArtist { get; set; }
    }

    /// <summary>Draws a key; Down is null for a whole stroke, true for a press, false for a release.</summary>
    public class StrikeKeyArtist
    {
        public StrikeKeyArtist() { }
        public StrikeKeyArtist(bool down) { Down = down; }
        public bool? Down { get; private set; }
    }

    /// <summary>Draws a mouse button; Down as for StrikeKeyArtist.</summary>
    public class RatMouseArtist
    {
        public RatMouseArtist() { }
        public RatMouseArtist(bool down) { Down = down; }
        public bool? Down { get; private set; }
    }

    public class DefaultTimeArtist
    {
        public Brush Colour { get; set; }
        public bool VaribleSize { get; set; }
        public double ResizeFactor { get; set; }
        public bool HideOnZero { get; set; }
    }
}
