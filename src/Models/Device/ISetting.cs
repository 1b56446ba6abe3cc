/*
 * Base contract for any setting that can restore its own factory defaults.
 */
namespace Zalvazo.Branding.Mainstream.Models.Device
{
    public interface ISetting
    {
        void FactoryDefault();
    }
}
