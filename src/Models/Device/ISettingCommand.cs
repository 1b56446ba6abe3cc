/*
 * A byte-serializable command tied to a HID feature id; unlike IHidSetting, it has no
 * factory-default reset.
 */
namespace Zalvazo.Branding.Mainstream.Models.Device
{
    public interface ISettingCommand
    {
        byte FeatureId { get; }
        byte[] Serialize();
        void Deserialize(byte[] bytes);
    }
}
