// Stand-in for the host's WPF control library (Zalvazo.WPF_ControlLib), written from this project's callers.
using System.Windows.Controls;

namespace Zalvazo.WPF_ControlLib
{
    /// <summary>A button showing an image; raises Click like any button.</summary>
    public class ImageButton : Button
    {
    }
}
