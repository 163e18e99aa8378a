using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BelreRio.CommonControls;
using IXVEVO.PelnoRex.Library.SCHelpers;
using LorvoVan.Common;

namespace BelreRio.Controls
{
    /// <summary>
    /// Picks a background colour, a text colour and a title for a new event type. The title box
    /// shows the two colours as they are picked.
    /// </summary>
    public partial class ColorPicker : UserControl
    {
        #region Delegates and Events

        public delegate void ColorPickerDoneClicked(string title);
        public event ColorPickerDoneClicked ColorPickerDone_Clicked;

        public delegate void ColorPickerCancelClicked();
        public event ColorPickerCancelClicked ColorPickerCancel_Clicked;

        /// <summary>
        /// What the picker is opened for; Event asks for a new event type.
        /// </summary>
        public enum ColorPickerMode
        {
            Event
        }

        #endregion

        #region Variables

        private Color _color = Colors.Blue;
        private Color _foreColor = Colors.Black;

        /// <summary>
        /// Set while the sliders are moved from code, so their ValueChanged handlers leave the
        /// colours as they are.
        /// </summary>
        private bool _isUpdatingSliders;

        #endregion

        public ColorPicker()
        {
            InitializeComponent();
            sldHue.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sldBackColor_ValueChanged);
            sldLightness.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sldBackColor_ValueChanged);
            sldTextLightness.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sldTextLightness_ValueChanged);
            DoneButton.Click += new RoutedEventHandler(DoneButton_Click);
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            UpdateSliders();
        }

        #region Properties

        /// <summary>
        /// Background colour of the new event type
        /// </summary>
        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                UpdateSliders();
            }
        }

        /// <summary>
        /// Text colour of the new event type
        /// </summary>
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                _foreColor = value;
                UpdateSliders();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Title offered for a new event type
        /// </summary>
        public string TextForNewEventType()
        {
            return this.FindResource("CP_NewEventType").ToString();
        }

        /// <summary>
        /// Opens the picker with its title selected, ready to be typed over.
        /// </summary>
        public void Show(ColorPickerMode mode)
        {
            try
            {
                if (mode == ColorPickerMode.Event)
                {
                    tblHeading.Text = this.FindResource("CP_tblHeading").ToString();
                }
                this.Visibility = Visibility.Visible;
                UpdateSliders();
                txtTitle.Focus();
                txtTitle.SelectAll();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region Event Handlers

        private void sldBackColor_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_isUpdatingSliders)
            {
                return;
            }
            // Full saturation, so the hue slider walks through the pure colours and the lightness
            // slider takes each one from dark to pale.
            _color = ColorUtilities.FromHSL(ColorUtilities.HSLColor.FromAhsl(255, (byte)sldHue.Value, 255, (byte)sldLightness.Value));
            // The text colour follows the background until the text slider is moved.
            _foreColor = Common.GetInverseColor(_color);
            UpdateSliders();
        }

        private void sldTextLightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_isUpdatingSliders)
            {
                return;
            }
            byte grey = (byte)sldTextLightness.Value;
            _foreColor = Color.FromArgb(255, grey, grey, grey);
            UpdatePreview();
        }

        private void DoneButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strTitle = txtTitle.Text.Trim();
                if (strTitle.Length == 0)
                {
                    strTitle = TextForNewEventType();
                }
                if (ColorPickerDone_Clicked != null)
                {
                    ColorPickerDone_Clicked(strTitle);
                }
                Common.CallColorPickerDoneClick(strTitle, _color.ToString(), _foreColor.ToString());
                // Hidden after the listeners ran, since they check whether the picker is still
                // showing.
                this.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ColorPickerCancel_Clicked != null)
                {
                    ColorPickerCancel_Clicked();
                }
                Common.CallColorPickerCancelClick();
                this.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Moves the sliders to the current colours and repaints the title box.
        /// </summary>
        private void UpdateSliders()
        {
            _isUpdatingSliders = true;
            ColorUtilities.HSLColor hsl = ColorUtilities.ToHSL(_color);
            sldHue.Value = hsl.H;
            sldLightness.Value = hsl.L;
            sldTextLightness.Value = ColorUtilities.ToHSL(_foreColor).L;
            _isUpdatingSliders = false;
            UpdatePreview();
        }

        private void UpdatePreview()
        {
            txtTitle.Background = new SolidColorBrush(_color);
            txtTitle.Foreground = new SolidColorBrush(_foreColor);
        }

        #endregion
    }
}
