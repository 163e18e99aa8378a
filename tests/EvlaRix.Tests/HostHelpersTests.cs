/*
 * Checks that TouchEventArgs splits the two pointer-sized values of a touch message into the touch
 * state and two points. For the second point, 0x00C80064 gives X 0x0064 = 100 and Y 0x00C8 = 200.
 */
using System;
using IXVEVO.PelnoRex.Library.SCHelpers;
using Xunit;

namespace EvlaRix.Tests
{
    public class HostHelpersTests
    {
        [Fact]
        public void TouchMessageUnpacksBothPointsWithSignedX()
        {
            // Low word X, high word Y; 0xFFFE is -2.
            var args = new TouchEventArgs(TouchState.Down, new IntPtr(0x0005FFFE), new IntPtr(0x00C80064));

            Assert.True(args.Touch.Valid);
            Assert.Equal(TouchState.Down, args.Touch.State);
            Assert.Equal(-2, args.Touch.FirstPoint.X);
            Assert.Equal(5, args.Touch.FirstPoint.Y);
            Assert.Equal(100, args.Touch.SecondPoint.X);
            Assert.Equal(200, args.Touch.SecondPoint.Y);
        }
    }
}
