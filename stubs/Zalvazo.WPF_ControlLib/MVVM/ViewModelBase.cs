// Stand-in for the host's control library (Zalvazo.WPF_ControlLib.MVVM), written from this project's callers.
namespace Zalvazo.WPF_ControlLib.MVVM
{
    /// <summary>Base of the view models: property change notification from BindableBase.</summary>
    public abstract class ViewModelBase : BindableBase
    {
    }
}
