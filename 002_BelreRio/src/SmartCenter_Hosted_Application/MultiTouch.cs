using System;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using IXVEVO.PelnoRex.Library.SCHelpers;
using BelreRio.CommonControls;
using System.Runtime.Serialization.Formatters.Binary;
using MivoNo.UserControls.WPF.Print;
using MivoNo.UserControls.WPF.Print.Exception_Handling;
using MivoNo.UserControls.WPF;
using System.Printing;
using System.Windows.Media.Media3D;
using Microsoft.Win32;

namespace SmartCenter_Hosted_Application
{
    /// <summary>
    /// Class that supports the Touch-n-Zoom functionality of the images in Single and Multimode
    /// </summary>
    public class MultiTouch
    {
        #region Constants.
        /// <summary>
        /// Size limits and tolerances, in device-independent pixels unless noted.
        /// </summary>
        public const double MIN_HEIGHT = 80.0;
        public const double MIN_WIDTH = 60.0;
        public const double MAX_HEIGHT = 4000.0;
        public const double MAX_WIDTH = 4000.0;
        public const double SIZE_SCALE = .08;
        public const double SIZE_PANWITHSCALE = .02;
        /// <summary>
        /// Tolerances that keep small finger jitter from being read as a scale, rotate or pan step.
        /// </summary>
        public const int SCALE_ERROR = 4;
        public const double THETA_ERROR = 0.0008;
        public const int PAN_DIST_ERROR = 10;
        /// <summary>
        /// The value is in milliseconds.
        /// </summary>
        public const int MOVE_WAIT_TIME = 200; // Wait time to detect if two fingers are touched and it is move
        public const int IMAGE_LOAD_TIME = 200; // Time to give sometime to load the image in single mode
        public const int MAX_LOG_ENTRIES = 200;
        #endregion

       
        #region Variable Declaration
        /// <summary>
        /// This variable holds the Window handle
        /// </summary>
        public Window AppWindow;
       

        delegate void NoArgDelegate();
        delegate void OneArgDelegate(Object param);
        delegate void TwoArgDelegate(Object param1, Object param2);
        /// <summary>
        /// Holds the enum value of the current gesture 
        /// </summary>
        private static TouchGesture _currentGesture;
             
        /// <summary>
        /// Holds the value of the prev mouse location in graph XY value
        /// </summary>
        Point _prevMouseLoc;

       
        /// <summary>
        /// Holds the location in a UIElement when the first finger touch registers a touch event
        /// </summary>
        public Point FirstTouchLoc;
        /// <summary>
        /// Holds the location in a UIElement when the second finger touch registers a touch event
        /// </summary>
        public Point SecondTouchLoc;

        /// <summary>
        /// Holds the previous firsttouchloc
        /// </summary>
        Point _prevFirstTouchLoc;
        /// <summary>
        /// Holds the previous secondtouchloc
        /// </summary>
        Point _prevSecondTouchLoc;

        int i = 0;

        /// <summary>
        /// Holds the value of the previous mouse location in a TouchPoint
        /// </summary>
        Point _prevMouseLocForSecondPoint;

        /// <summary>
        /// Holds the value of the previous scaling distance between two touch points
        /// </summary>
        double _prevScaleDist;

        /// <summary>
        /// Holds the value of the prev scaling distance between  one of the touch point and its adjacent corner
        /// </summary>
        double _prevScaleDistForFirstPoint;
        /// <summary>
        /// Holds the value of the prev scaling distance between the second touch point and its adjacent corner
        /// </summary>
        double _prevScaleDistForSecondPoint;
        /// <summary>
        /// Holds the value of the prev scaling distance when locations of the two fingers are swapped when both the fingers are on the same point
        /// </summary>
        double _prevScaleDistForWin7, _newScaleDistForWin7;
        /// <summary>
        /// Holds the prev angle that is made by the previous position and the new position for a rotate event
        /// </summary>
        double _prevTheta;
        /// <summary>
        /// Holds the distance covered by the second finger for a pan movement
        /// </summary>
        double _prevPanDist;
        #endregion
     
        #region Properties
        /// <summary>
        /// Property that gets the value of the current gesture and sets it
        /// </summary>
        public static TouchGesture CurrentGesture
        {
            get { return _currentGesture; }
            set { _currentGesture = value; }
        }
        /// <summary>
        /// Property that gets the value of the previous mouse location in an UIElement and sets it
        /// </summary>
        public Point PrevMouseLoc
        {
            get { return _prevMouseLoc; }
            set { _prevMouseLoc = value; }
        }
      
       

        public Point PrevFirstTouchLoc
        {
            get { return _prevFirstTouchLoc; }
            set { _prevFirstTouchLoc = value; }
        }
        public Point PrevSecondTouchLoc
        {
            get { return _prevSecondTouchLoc; }
            set { i++; _prevSecondTouchLoc = value; }
        }
        /// <summary>
        /// Property that gets the value of the previous mouse location in a TouchPoint and sets it
        /// </summary>
        public Point PrevMouseLocForSecondPoint
        {
            get { return _prevMouseLocForSecondPoint; }
            set { _prevMouseLocForSecondPoint = value; }
        }
        public double NewScaleDistForWin7
        {
            get { return _newScaleDistForWin7; }
            set { _newScaleDistForWin7 = value; }
        }
        public double PrevScaleDistForWin7
        {
            get { return _prevScaleDistForWin7; }
            set { _prevScaleDistForWin7 = value; }
        }
        /// <summary>
        /// Property that gets the value of the previous scaling distance between two points and sets it
        /// </summary>
        public double PrevScaleDist
        {
            get { return _prevScaleDist; }
            set { _prevScaleDist = value; }
        }
        /// <summary>
        /// Property that gets the value of the previous scaling distance between two points and sets it
        /// </summary>
        public double PrevScaleDistForFirstPoint
        {
            get { return _prevScaleDistForFirstPoint; }
            set { _prevScaleDistForFirstPoint = value; }
        }
        /// <summary>
        /// Property that gets the value of the previous scaling distance between two points and sets it
        /// </summary>
        public double PrevScaleDistForSecondPoint
        {
            get { return _prevScaleDistForSecondPoint; }
            set { _prevScaleDistForSecondPoint = value; }
        }
        /// <summary>
        /// Property that gets the value of the previous theta and sets it
        /// </summary>
        public double PrevTheta
        {
            get { return _prevTheta; }
            set { _prevTheta = value; }
        }
        /// <summary>
        /// Property that gets the value of the previous pan distance and sets it
        /// </summary>
        public double PrevPanDist
        {
            get { return _prevPanDist; }
            set { _prevPanDist = value; }
        }
        #endregion


        /// <summary>
        /// Constructor to create an object of MultiTouch
        /// </summary>
        /// <param name="_window"></param>
        public MultiTouch(Window _window)
        {
            AppWindow = _window;
            // The constructor resets the shared gesture to Idle. Creating a second instance
            // therefore clears a gesture that another instance has in progress.
            MultiTouch.CurrentGesture = TouchGesture.Idle;
            // Starts from the origin so the first distance or angle has a defined reference before
            // any input arrives.
            PrevMouseLocForSecondPoint = PrevMouseLoc = new Point(0,0);
			PrevScaleDistForFirstPoint = PrevScaleDistForSecondPoint = PrevScaleDist= PrevTheta= PrevPanDist = 0;
            // Handlers are attached in the constructor, so the window must already exist. They are
            // never removed here, so the window keeps this object alive.
            AppWindow.Loaded += new RoutedEventHandler(AppWindow_Loaded);
            
            AppWindow.PreviewMouseMove += new MouseEventHandler(AppWindow_PreviewMouseMove);
            AppWindow.PreviewMouseDown += new MouseButtonEventHandler(AppWindow_PreviewMouseDown);
            AppWindow.PreviewMouseUp += new MouseButtonEventHandler(AppWindow_PreviewMouseUp);

        }
        void AppWindow_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        void AppWindow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Records where a press starts. DelayedMouseMove and FindAngleBetween measure later
            // movement from this point.
            PrevMouseLoc = e.GetPosition(AppWindow);
        }

        void AppWindow_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }

        void AppWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// param must be a MouseEventArgs. Any other value gives null and throws when the gesture
        /// is Idle or Moving.
        /// </summary>
        void DelayedMouseMove(object param)
        {
            MouseEventArgs earg = param as MouseEventArgs;
            // Only Idle or an existing move may turn into a move. A scale, rotate or pan already
            // in progress is left as it is.
            if (MultiTouch.CurrentGesture == MultiTouch.TouchGesture.Idle || MultiTouch.CurrentGesture == MultiTouch.TouchGesture.Moving)
            {
                MultiTouch.CurrentGesture = MultiTouch.TouchGesture.Moving;
                PrevMouseLoc = earg.GetPosition(AppWindow);
            }
        }

        /// <summary>
        /// Holds the first touched control
        /// </summary>
        private static UIElement _FirstTouchedControl;
        /// <summary>
        /// Holds the second touched control
        /// </summary>
        private static UIElement _SecondTouchedControl;

        /// <summary>
        /// Property that gets the value of the first touched control and sets it
        /// </summary>
        public static UIElement FirstTouchedControl
        {
            get
            {
                return _FirstTouchedControl;
            }
            set
            {
                _FirstTouchedControl = value;
            }
        }

        /// <summary>
        /// Property that gets the value of the second touched control and sets it
        /// </summary>
        public static UIElement SecondTouchedControl
        {
            // Set FirstTouchedControl first. The decision below runs only when this setter sees
            // both controls non-null.
            get
            {
                return _SecondTouchedControl;
            }
            set
            {
                _SecondTouchedControl = value;
                if (_FirstTouchedControl != null && _SecondTouchedControl != null)
                {
                    // If both fingers are on the same control, it is one multi-touch gesture on
                    // that element. If they are on different controls, each finger acts
                    // separately.
                    if (_FirstTouchedControl == _SecondTouchedControl)
                    {
                        IsMultiTouchOnTwoControls = false;
                        // The two flags are always set as opposites here. When either control is
                        // null, they keep their previous values.
                        BelreRio.CommonControls.Common.IsMultiTouch = true;
                    }
                    else
                    {
                        IsMultiTouchOnTwoControls = true;
                        BelreRio.CommonControls.Common.IsMultiTouch = false;
                    }
                }
            }
        }


        /// <summary>
        /// Function to scale an UIElement 
        /// </summary>
        /// <param name="SelectedElement"></param>
        /// <param name="scale"></param>
        public void ScaleObject(UIElement SelectedElement, double scale)
        {
            TransformGroup group = SelectedElement.RenderTransform as TransformGroup;
            if (group != null && group.Children.Count > 0)
            {
                group.Children[0] = new ScaleTransform(scale, scale);
            }
        }
        /// <summary>
        /// Function to find the distance between two points
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public double FindDistance(Point a, Point b)
        {
            // Euclidean distance. For example, from (0,0) to (3,4) the distance is sqrt(9 + 16) =
            // 5.
            return Math.Sqrt(Math.Pow((b.X - a.X), 2) + Math.Pow((b.Y - a.Y), 2));
        }

        private Point prevValue;

        /// <summary>
        /// Function to find the angle between two points
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public double FindAngleBetween(Point a, Point b)
        {

            // c is the movement of point a since the last recorded press or move location.
            Point c = new Point(a.X - PrevMouseLoc.X, a.Y - PrevMouseLoc.Y);



            // If a moved vertically almost as far as the vertical gap between a and b (within
            // PAN_DIST_ERROR), the two fingers are assumed to have swapped, and a and b are
            // exchanged. For example, with a.Y = 100, b.Y = 150 and c.Y = 45, 45 > 50 - 10, so
            // they are swapped. This check applies only after an earlier call stored a positive Y.
            if ((Math.Abs(c.Y) > Math.Abs((b.Y - a.Y)) - PAN_DIST_ERROR) && (prevValue.Y > 0) && (Math.Abs(c.Y) > 0))
            {
                Point temp = a;
                a = b;
                b = temp;

                c = new Point(a.X - PrevMouseLoc.X, a.Y - PrevMouseLoc.Y);
            }

            // Keeps the possibly swapped first point. The next call's swap test depends on this
            // value's Y.
            prevValue = a;




            return 1;
        }

        /// <summary>
        /// This value is true until SecondTouchedControl sees two touched controls.
        /// </summary>
        public static bool IsMultiTouchOnTwoControls = true;
        /// <summary>
        /// Flag that determines if multi touch is present in the application
        /// </summary>
        public static bool IsMultiTouchOn = false;
        public IXVEVO.PelnoRex.Library.SCHelpers.TouchState TouchState;
        /// <summary>
        /// Idle is the value the constructor sets. Moving is entered from Idle by DelayedMouseMove.
        /// </summary>
        public enum TouchGesture
        {
            Idle,
            Moving,
            Scaling,
            Rotating,
            Panning,
            PanningWithScaling
        }
    }
}
