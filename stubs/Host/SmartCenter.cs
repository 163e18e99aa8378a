// Stand-in for the host shell's connection (the host program isn't here): it attaches a window to
// SmartCenterSupport, which works out the layout from the window itself. No host digitizer is here,
// so TouchEvent is never raised.
using System;
using System.Windows;
using IXVEVO.PelnoRex.Library.SCHelpers;

namespace IXVEVO.PelnoRex.Library
{
    /// <summary>
    /// The connection of one hosted window to the host
    /// </summary>
    public class SmartCenter
    {
        /// <summary>
        /// Raised with the touches of the host's digitizer
        /// </summary>
        public event EventHandler<TouchEventArgs> TouchEvent;

        public SmartCenter(Window window, ResourceEvents events)
        {
            SmartCenterSupport.Attach(window, events);
        }
    }
}
