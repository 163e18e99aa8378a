using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    public class TouchClass
    {
          #region Private variables

    ///<summary>
    ///valid is a boolean property indicating whether the touch is valid
    ///</summary>
    private bool valid;

            ///<summary>
    ///state indicates whether user touches the screen is up or down.
    ///</summary>
    private TouchState state;

            ///<summary>
    ///firstpoint is a Point type, indicating the first touch point
    ///</summary>
    private Point firstpoint;

            ///<summary>
    ///secondpoint is a Point type, indicating the second touch point. It is valid only if user touches one point
    ///It is not valid if an user uses multi touch features
    ///</summary>
    private Point secondpoint;

            #endregion

    #region TouchClass constructors

    ///<summary>
    ///Constructor of TouchClass. 
    ///The default state of touch is up.
    ///</summary>
    public TouchClass()
    {
                 // A new touch starts in the Up state with both points at (0,0).
                 state = TouchState.Up;
        firstpoint = new Point();
        secondpoint = new Point();
    }

    #endregion

    #region properties

    ///<summary>
    ///valid is a boolean property indicating whether the touch is valid
    ///</summary>
    public bool Valid
    {
                 get
        {
                     return valid;
        }
        set
        {
                     valid = value;
        }
    }

    ///<summary>
    ///state property indicates whether user touches the screen is up or down.
    ///</summary>
    public TouchState State
    {
                 get
        {
                     return state;
        }
        set
        {
                     state = value;
        }
    }

    ///<summary>
    ///firstpoint is a Point type, indicating the first touch point
    ///</summary>
    public Point FirstPoint
    {
                 get
        {
                     return firstpoint;
        }
        set
        {
                     firstpoint = value;
        }
    }

    ///<summary>
    ///secondpoint is a Point type, indicating the second touch point. It is valid only if user touches one point
    ///It is not valid if an user uses multi touch features
    ///</summary>
    public Point SecondPoint
    {
                 get
        {
                     return secondpoint;
        }
        set
        {
                     secondpoint = value;
        }
    }

    #endregion

    #region Overrides

    ///<summary>
    ///Override GetHashCode to get the hash code of TouchClass
    ///</summary>
    public override int GetHashCode()
    {
                 // The hash combines exactly the four fields that Equals compares, so equal
                 // instances always hash alike.
                 return valid.GetHashCode() ^ state.GetHashCode() ^ firstpoint.GetHashCode() ^ secondpoint.GetHashCode();
    }

    ///<summary>
    ///Override Equals to compare this object with the parameter obj
    ///</summary>
    ///<param name="obj">object. TouchClass object to compare to</param>
    ///<returns>bool. True if it is same, false if it's different</returns>
    public override bool Equals(object obj)
    {
                 // The exact type must match, so an instance of a derived class never equals a
                 // TouchClass, even with identical fields.
                 if (obj == null || GetType() != obj.GetType())
        {
                     return false;
        }
        TouchClass tc = (TouchClass)obj;
        //Return true if the fields match:
        return (valid == tc.Valid) && (state == tc.State) && (firstpoint == tc.FirstPoint) && (secondpoint == tc.SecondPoint);

    }

    #endregion

    }

    public class TouchEventArgs : EventArgs
    {
        #region private variable

    ///<summary>
    ///Touch property of TouchEventArgs class.
    ///</summary>
    private TouchClass touch;

        #endregion

    #region Touch constructors

    ///<summary>
    ///Default Constructor of TouchEventArgs.
    ///</summary>
    public TouchEventArgs()
    {
                 // The touch object is never null after construction, but Valid stays false until
                 // set.
                 touch = new TouchClass();
    }
    


    ///<summary>
    ///Overriding the default constructor of TouchEventArgs class.
    ///</summary>
    ///<param name="msgtouch">TouchState. touch state of the finger used to touch the screen - up or down</param>
    ///<param name="wparampoint">IntPtr. Packed coordinates of the first touch point</param>
    ///<param name="lparampoint">IntPtr. Packed coordinates of the second touch point</param>
    public TouchEventArgs(TouchState msgtouch, IntPtr wparampoint, IntPtr lparampoint)
    {
                 touch = new TouchClass();
        touch.State = msgtouch;

        // The low word is shifted up and back down so its top bit is sign-extended, which keeps
        // negative x values negative; the high word is shifted right with sign kept for y. For a
        // packed value of 0x00C80064 this gives x = 100 and y = 200.
        touch.FirstPoint = new Point(((int)wparampoint << 16 >> 16), ((int)wparampoint >> 16));
        // The second point is unpacked from the lparam the same way as the first is from the
        // wparam.
        touch.SecondPoint = new Point(((int)lparampoint << 16 >> 16), ((int)lparampoint >> 16));
        
        // Only this constructor marks the touch as valid; the parameterless constructor leaves
        // Valid false.
        touch.Valid = true;


    }

    #endregion

    #region properties

    ///<summary>
    ///Touch property gets or sets the private variable touch.
    ///</summary>
    public TouchClass Touch
    {
                 get
        {
                     return touch;
        }
        set
        {
                     touch = value;
        }
    }

    #endregion
    }

    class TouchInfo
    {
        #region Register touch messages with system

        /// <summary>
        /// RegisterWindowMessage returns the same message id for the same string in every process
        /// of the session, so the ids must be obtained at run time from these names.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string messageString);

        //Message constants
        public const string RegisterWindowMessageWMMouseMove = "98c4179f-2fef-11dc-a000-001a6b408264";
        /// <summary>
        /// These strings are message names and must match the names the sending side registers,
        /// character for character.
        /// </summary>
        public const string RegisterWindowMessageWMLButtonDown = "98c417a0-2fef-11dc-a000-001a6b408264";
        public const string RegisterWindowMessageWMLButtonUp = "98c417a1-2fef-11dc-a000-001a6b408264";

        #endregion
    }
}
