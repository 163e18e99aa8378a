namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    /// <summary>
    /// The values are stored as uint and ordered from idle up to large.
    /// </summary>
    public enum LayoutState:uint
    {
        /// <summary>
        ///  Idle mode
        /// </summary>
        Idle = 0,
        /// <summary>
        /// Minimum sits between Idle and Small in the numeric order.
        /// </summary>
        Minimum = 1,
        /// <summary>
        ///  Small layout mode
        /// </summary>
        Small = 2,
        /// <summary>
        ///  Medium layout mode
        /// </summary>
        Medium = 3,
        /// <summary>
        ///  Large layout mode
        /// </summary>
        Large = 4,
        /// <summary>
        ///  Wide interactive layout mode
        /// </summary>
        WideInteractive = 5
    }
}
