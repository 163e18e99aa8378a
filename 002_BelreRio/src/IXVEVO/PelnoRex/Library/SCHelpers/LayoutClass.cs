/*
 * Pairs a validity flag with a LayoutState and compares the two by value. The EventArgs wrapper
 * starts with an invalid Idle layout, so handlers see a non-null Layout unless null is assigned.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;

namespace IXVEVO.PelnoRex.Library.SCHelpers
{
    public class LayoutClass
    {
        #region Definitions

        bool _valid;

        private LayoutState _state;

        #endregion

        #region Constructors

        public LayoutClass()
        {
            _state = LayoutState.Idle;
        }

        #endregion

        #region Methods

        public bool Valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        public LayoutState State
        {
            get { return _state; }
            set { _state = value; }
        }

        public override int GetHashCode()
        {
            // A bool hashes to 1 or 0 and the int to its own value. So Valid true with Small (2)
            // gives 3, the same as false with Medium (3), and Equals then tells them apart.
            return Valid.GetHashCode() ^ ((int)State).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Exact type check, so a subclass instance never equals a base instance.
            if (null == obj || GetType() != obj.GetType())
            {
                return false;
            }

            LayoutClass data = (LayoutClass)obj;

            return Valid == data.Valid && State == data.State;
        }

        #endregion
    }

    public class LayoutChangedArgs : EventArgs
    {
        #region Definitions

        private LayoutClass _layout;

        #endregion

        #region Constructors

        public LayoutChangedArgs()
        {
            _layout = new LayoutClass();
        }

        #endregion

        #region Methods

        public LayoutClass Layout
        {
            get { return _layout; }
            set { _layout = value; }
        }

        #endregion
    }
}
