/*
 * A resettable setting that round-trips through a byte array tagged with a HID feature id.
 */
namespace Zalvazo.Branding.Mainstream.Models.Device
{
    public interface IHidSetting : ISetting
    {
        byte FeatureId { get; }
        byte[] Serialize();

        void Deserialize(byte[] bytes);
    }
}
