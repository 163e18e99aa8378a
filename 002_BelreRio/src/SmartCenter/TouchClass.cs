/*
 * Holds a touch snapshot of a TouchState and two points with a Valid flag, compares by value, and
 * wraps it in TouchEventArgs. The second constructor builds it from a window message. Each
 * pointer-sized parameter packs one point as two signed 16-bit halves, low half x and high half y,
 * and the result is marked valid. The parameterless constructor leaves it invalid, in the Up
 * state, at two origin points.
 */
using System;

namespace SmartCenter
{
    public class TouchClass
    {
        #region Definitions

        private bool _valid;
        private TouchState _state;
        private System.Windows.Point _firstpoint;
        private System.Windows.Point _secondpoint;

        #endregion

        #region Constructors

        public TouchClass()
        {
            _state = TouchState.Up;
            _firstpoint = new System.Windows.Point();
            _secondpoint = new System.Windows.Point();
        }

        #endregion

        #region Methods

        public bool Valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        public TouchState State
        {
            get { return _state; }
            set { _state = value; }
        }

        public System.Windows.Point FirstPoint
        {
            get { return _firstpoint; }
            set { _firstpoint = value; }
        }

        public System.Windows.Point SecondPoint
        {
            get { return _secondpoint; }
            set { _secondpoint = value; }
        }

        public override int GetHashCode()
        {
            return Valid.GetHashCode() ^ State.GetHashCode() ^ FirstPoint.GetHashCode() ^ SecondPoint.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (null == obj || GetType() != obj.GetType())
            {
                return false;
            }

            TouchClass data = (TouchClass)obj;

            // Point == compares the coordinates exactly as doubles.
            return Valid == data.Valid && State == data.State && FirstPoint == data.FirstPoint && SecondPoint == data.SecondPoint;
        }

        #endregion
    }

    public class TouchEventArgs : EventArgs
    {
        #region Definitions

        private TouchClass _touch;

        #endregion

        #region Constructors

        public TouchEventArgs()
        {
            _touch = new TouchClass();
        }

        public TouchEventArgs(TouchState msgtouch, IntPtr wparampoint, IntPtr lparampoint)
        {
            _touch = new TouchClass();
            _touch.State = msgtouch;
            // Shifting left and then arithmetically right by 16 sign-extends the low half.
            // 0x00C80064 gives x 100 and y 200, and a low half of 0xFFFF gives x −1. In a 64-bit
            // process, a parameter outside the Int32 range makes the cast throw OverflowException.
            _touch.FirstPoint = new System.Windows.Point((int)wparampoint << 16 >> 16, (int)wparampoint >> 16);
            _touch.SecondPoint = new System.Windows.Point((int)lparampoint << 16 >> 16, (int)lparampoint >> 16);
            _touch.Valid = true;
        }

        #endregion

        #region Methods

        public TouchClass Touch
        {
            get { return _touch; }
            set { _touch = value; }
        }

        #endregion
    }
}
