// Stand-in for the host shell's connection (the host program isn't here):
// the resources a hosted window asks the host to keep it informed of.
using System;

namespace IXVEVO.PelnoRex.Library
{
    /// <summary>
    /// The host resources a window listens to
    /// </summary>
    [Flags]
    public enum ResourceEvents
    {
        None = 0,
        Layout = 1,
        Dictionary = 2
    }
}
