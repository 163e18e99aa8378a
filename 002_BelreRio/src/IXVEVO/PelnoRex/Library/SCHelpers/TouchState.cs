/*
 * Three pointer phases stored as uint, with Up as the zero default.
 */
namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    public enum TouchState:uint
    {
        Up = 0,  
        Down = 1,
        Move = 2
    }
}
