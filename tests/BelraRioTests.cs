using System.Threading;
using System.Windows;
using BelraRio.Utilities;
using Xunit;

namespace Tests
{
    // BelraRio is WPF and compiles only; DoubleClickHelper is plain code and runs under Mono.
    public class BelraRioTests
    {
        [Fact]
        public void BelraRio_DoubleClickHelper_CountsASecondNearPressInTime()
        {
            DoubleClickHelper.DoubleClickUp(new Point(0, 0), -1);          // no pending click
            Assert.False(DoubleClickHelper.DoubleClickDown(new Point(10, 10), 1));
            DoubleClickHelper.DoubleClickUp(new Point(10, 10), 1);
            Assert.True(DoubleClickHelper.DoubleClickDown(new Point(11, 11), 1));
            DoubleClickHelper.DoubleClickUp(new Point(11, 11), 1);
            Assert.False(DoubleClickHelper.DoubleClickDown(new Point(11, 11), 1));   // a third press starts again
        }

        [Fact]
        public void BelraRio_DoubleClickHelper_RefusesOtherItemFarPressLateOrUnreleased()
        {
            DoubleClickHelper.DoubleClickDown(new Point(10, 10), 1);
            DoubleClickHelper.DoubleClickUp(new Point(10, 10), 1);
            Assert.False(DoubleClickHelper.DoubleClickDown(new Point(10, 10), 2));  // another item

            DoubleClickHelper.DoubleClickUp(new Point(10, 10), 2);
            Assert.False(DoubleClickHelper.DoubleClickDown(new Point(40, 10), 2));  // too far

            Assert.False(DoubleClickHelper.DoubleClickDown(new Point(40, 10), 2));  // no release between

            DoubleClickHelper.DoubleClickUp(new Point(40, 10), 2);
            Thread.Sleep(System.Windows.Forms.SystemInformation.DoubleClickTime + 50);
            Assert.False(DoubleClickHelper.DoubleClickDown(new Point(40, 10), 2));  // too late

            DoubleClickHelper.DoubleClickUp(new Point(80, 10), 2);                   // released elsewhere
            Assert.False(DoubleClickHelper.DoubleClickDown(new Point(40, 10), 2));
        }
    }
}
