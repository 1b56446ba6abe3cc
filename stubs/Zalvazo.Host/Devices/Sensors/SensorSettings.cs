// Stand-in for the host's device library (Zalvazo.Devices.Sensors), written from this project's callers:
// the sensor and power settings the device pages show.
namespace Zalvazo.Devices.Sensors.PLN2036
{
    public static class LiftHeight
    {
        public enum Distance
        {
            OFF,
            TWO_MM,
            THREE_POINT_FIVE_MM,
            FIVE_MM,
            SEVEN_MM,
            TEN_MM
        }
    }
}

namespace Zalvazo.Devices.Sensors.PMW3360
{
    public static class LiftHeight
    {
        public enum Distance
        {
            Distance1,
            Distance2,
            Distance3
        }
    }
}

namespace Zalvazo.Devices.Sensors.PMW3389
{
    public static class LiftHeight
    {
        public enum Distance
        {
            Distance1,
            Distance2,
            Distance3
        }
    }
}

namespace Zalvazo.Devices.Sensors
{
    public static class SensorDamping
    {
        public enum DampingLevel
        {
            Off,
            Low,
            Medium,
            High
        }
    }

    public static class PollRate
    {
        public enum Hz
        {
            Int125 = 125,
            Int250 = 250,
            Int500 = 500,
            Int1000 = 1000
        }
    }

    public static class PowerConsumption
    {
        public enum PowerLevel
        {
            Full,
            High,
            Medium,
            Low
        }
    }
}
