/*
 * Checks the two DPI value types through their public surface: a value written into a report byte
 * array reads back unchanged, and the linked flag makes one axis follow the other, with the change
 * notices that raises.
 */
using System.Collections.Generic;
using Xunit;
using Zalvazo.Branding.Mainstream.Models.Device;

namespace Zalvazo.Branding.Mainstream.Tests
{
    public class DpiTests
    {
        [Fact]
        public void ObservableDpiValueRoundTripsThroughReportBytes()
        {
            byte[] report = new byte[12];
            // Serialize and Deserialize get the same two position arguments, 2 and 50, so the read
            // looks where the write put the bytes.
            new ObservableDpiValue(1600, 800, false).Serialize(ref report, 2, 50);

            var read = new ObservableDpiValue();
            read.Deserialize(report, 2, 50);

            Assert.Equal(1600, read.XValue);
            Assert.Equal(800, read.YValue);
            Assert.False(read.Linked);
        }

        [Fact]
        public void ObservableDpiValueYFollowsXWhileLinked()
        {
            var value = new ObservableDpiValue(400, 800, false);
            var changed = new List<string>();
            value.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            value.Linked = true;
            Assert.Equal(400, value.YValue);
            value.XValue = 1200;
            Assert.Equal(1200, value.YValue);
            // Turning Linked on raises Linked and then YValue as Y takes X's 400; setting X then
            // raises XValue and then YValue as Y follows to 1200.
            Assert.Equal(new[] { "Linked", "YValue", "XValue", "YValue" }, changed);
        }

        [Fact]
        public void DpiValuesCopyAcrossOnlyWhileLinked()
        {
            var values = new DpiValues(400, 800, true);
            // Building with linked true keeps the given Y of 800 rather than copying X over it.
            Assert.Equal(800u, values.YAxis);

            values.YAxis = 1000;
            Assert.Equal(1000u, values.XAxis);

            values.Linked = false;
            values.XAxis = 200;
            Assert.Equal(1000u, values.YAxis);

            // Linking again copies the current X of 200 onto Y, while the unlinked change to X had
            // left Y at 1000.
            values.Linked = true;
            Assert.Equal(200u, values.YAxis);
        }
    }
}
