/*
 * Two fractional limits kept as internal compile-time double constants.
 */
namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    class LayoutInfo
    {
        public const double maximumsmall = 0.18;
        public const double minimumlarge = 0.68295;
    }
}
