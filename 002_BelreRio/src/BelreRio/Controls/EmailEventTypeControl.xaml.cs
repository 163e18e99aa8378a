/*
 * Hosts a ColorPicker inside the control's grid and coordinates it with two radio buttons,
 * rdbEmail and rdbEventType. Requests to show or cancel the picker arrive through the static
 * Common events, not through direct calls. Showing the picker disables rdbEmail, and cancelling it
 * or pressing the picker's Done button enables rdbEmail again. Handlers are first attached in
 * initializeControls, attached again on Loaded and detached on Unloaded, so the static events stop
 * calling a control that has left the visual tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelreRio.CommonControls;
using LorvoVan.Common;

namespace BelreRio.Controls
{
    /// <summary>
    /// Interaction logic for EmailEventTypeControl.xaml
    /// </summary>
    public partial class EmailEventTypeControl : UserControl
    {

        /// <summary>
        /// Created in code rather than declared in XAML, and kept collapsed until Common raises
        /// onShowColorPicker.
        /// </summary>
        private ColorPicker uc_ColorPicker;

		#region EmailEventType

		/// <summary>
		/// Dependency property backing EventTypeName, so it can take part in bindings and styles;
		/// until a value is set it returns the literal text given in the metadata.
		/// </summary>
		public static readonly DependencyProperty EventTypeNameProperty =
		DependencyProperty.Register("EventTypeName", typeof(string), typeof(EmailEventTypeControl),
		new PropertyMetadata("hi"));

		/// <summary>
		/// Value to indicate email Event type
		/// </summary>
		public string EventTypeName
		{
			get { return (string)GetValue(EventTypeNameProperty); }
			set { SetValue(EventTypeNameProperty, value); }
		}


		#endregion
		
		
		public EmailEventTypeControl()
        {
          
                // Must run first, because it creates grdContainer, rdbEmail and rdbEventType,
                // which initializeControls uses.
                InitializeComponent();

                initializeControls();
                this.Loaded += new RoutedEventHandler(EmailEventTypeControl_Loaded);
               
           
         
        }
        /// <summary>
        /// Builds the picker and wires every handler. Any exception is logged and swallowed, so a
        /// failure part way through leaves the control shown with the later handlers unattached.
        /// </summary>
        public void initializeControls()
        {
            try
            {
                uc_ColorPicker = new ColorPicker();
                uc_ColorPicker.Color = System.Windows.Media.Colors.Blue;
                this.grdContainer.Children.Add(uc_ColorPicker);
                uc_ColorPicker.Visibility = Visibility.Collapsed;
                // Fixed size of 300 wide by 420 high, set directly instead of being taken from the
                // grid's layout.
                uc_ColorPicker.Height = 420;
                uc_ColorPicker.Width = 300;
                // Common's events are static, so this subscription makes them hold a reference to
                // this instance until the Unloaded handler removes it.
                Common.onShowColorPicker += new Common.ShowColorPicker(Common_onShowColorPicker);
                Common.onColorPickerCancelClick += new Common.EventKioskClosed(Common_onColorPickerCancelClick);
                uc_ColorPicker.DoneButton.Click += new RoutedEventHandler(DoneButton_Click);
                rdbEmail.PreviewMouseUp += new MouseButtonEventHandler(rdbEmail_PreviewMouseUp);
                rdbEventType.PreviewMouseUp += new MouseButtonEventHandler(rdbEventType_PreviewMouseUp);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
                #region DoneButton_Click
        /// <summary>
        /// Undoes the disabling done by Common_onShowColorPicker, so rdbEmail can be picked again.
        /// </summary>
        private void DoneButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.rdbEmail.IsEnabled = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        #region rdbEventType_PreviewMouseUp
        /// <summary>
        /// Runs on PreviewMouseUp, ahead of the RadioButton's own click handling. It acts only when
        /// the event's original source is a RadioButton, so hits reported on other elements inside
        /// it are ignored.
        /// </summary>
        private void rdbEventType_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is RadioButton)
            {
                // IsChecked is bool?, so a null (indeterminate) state fails this test. For
                // example, an unchecked button holds false, and the negation below turns it into
                // true.
                if (rdbEventType.IsChecked == false)
                {
                    rdbEventType.IsChecked = !rdbEventType.IsChecked;
                    if (rdbEventType.IsChecked == false)
                    {
                        rdbEmail.IsChecked = !rdbEmail.IsChecked;
                    }
                }
            }
        }
        #endregion

        #region rdbEmail_PreviewMouseUp
        private void rdbEmail_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is RadioButton)
            {
                if (rdbEmail.IsChecked == false)
                {
                    rdbEmail.IsChecked = !rdbEmail.IsChecked;
                    if (rdbEmail.IsChecked == false)
                    {
                        rdbEventType.IsChecked = !rdbEventType.IsChecked;
                    }
                }
            }
        }

        #endregion

        #region Common_onColorPickerCancelClick

        /// <summary>
        /// Raised through Common when the picker is cancelled. It hides the picker only if it is
        /// showing, and in every case re-enables rdbEmail.
        /// </summary>
        void Common_onColorPickerCancelClick()
        {
            try
            {
                if (uc_ColorPicker.Visibility == Visibility.Visible)
                {
                    uc_ColorPicker.Visibility = Visibility.Collapsed;
                }
                this.rdbEmail.IsEnabled = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        #region Common_onShowColorPicker
        void Common_onShowColorPicker()
        {
            try
            {
                 // rdbEmail stays disabled while the picker is open, until a cancel or the Done
                 // button re-enables it.
                 this.rdbEmail.IsEnabled = false;
                uc_ColorPicker.Visibility = Visibility.Visible;
                // The title is set before Show, so the picker opens with the new-event-type text
                // and in Event mode.
                uc_ColorPicker.txtTitle.Text = uc_ColorPicker.TextForNewEventType();
                uc_ColorPicker.Show(ColorPicker.ColorPickerMode.Event);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        /// <summary>
        /// Attaches the handlers again when the control is loaded after an unload; removing first
        /// keeps each handler attached only once.
        /// </summary>
        private void EmailEventTypeControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // On the first load this also removes the subscriptions made in
                // initializeControls. Delegates compare by target and method, so a new delegate
                // instance matches the earlier one.
                Common.onShowColorPicker -= new Common.ShowColorPicker(Common_onShowColorPicker);
                Common.onShowColorPicker += new Common.ShowColorPicker(Common_onShowColorPicker);
                Common.onColorPickerCancelClick -= new Common.EventKioskClosed(Common_onColorPickerCancelClick);
                Common.onColorPickerCancelClick += new Common.EventKioskClosed(Common_onColorPickerCancelClick);
                rdbEmail.PreviewMouseUp -= new MouseButtonEventHandler(rdbEmail_PreviewMouseUp);
                rdbEmail.PreviewMouseUp += new MouseButtonEventHandler(rdbEmail_PreviewMouseUp);
                rdbEventType.PreviewMouseUp -= new MouseButtonEventHandler(rdbEventType_PreviewMouseUp);
                rdbEventType.PreviewMouseUp += new MouseButtonEventHandler(rdbEventType_PreviewMouseUp);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Detaches from the static Common events so they stop referencing and calling this
                // control once it leaves the tree; Loaded attaches them again if the control
                // returns.
                Common.onShowColorPicker -= new Common.ShowColorPicker(Common_onShowColorPicker);
                Common.onColorPickerCancelClick -= new Common.EventKioskClosed(Common_onColorPickerCancelClick);
                rdbEmail.PreviewMouseUp -= new MouseButtonEventHandler(rdbEmail_PreviewMouseUp);
                rdbEventType.PreviewMouseUp -= new MouseButtonEventHandler(rdbEventType_PreviewMouseUp);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
    }
}
