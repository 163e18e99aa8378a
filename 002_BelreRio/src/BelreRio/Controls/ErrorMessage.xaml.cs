/*
 * Shows an in-window error or confirmation message whose text blocks and Ok, Yes and No buttons
 * come from the control's template rather than from named XAML fields. On each Loaded it finds the
 * host window and looks up the template parts, then attaches button and window key handlers;
 * Unloaded detaches them again, so load and unload must stay paired. Callers fill and show it
 * through one of the Open overloads, which only work once the template parts exist, and each
 * button hides it before handing off to the matching handler on Common. A static flag on Common
 * mirrors whether a message is showing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelreRio.CommonControls;
using LorvoVan.Common;

namespace BelreRio.Controls
{
    public partial class ErrorMessage : UserControl
    {
        #region Declarations
        private TextBlock txtMessage;
        private TextBlock txtMessageSmall;
        /// <summary>
        /// Set by the window's Enter key-up while the message is visible; the next Ok click reads
        /// it and clears it.
        /// </summary>
        private bool IsEnterKeyPressed = false;
        private Button btnYes;
        private Button btnNo;
        public Button btnOk;

        /// <summary>
        /// Stored by Open and passed to Common.HandleOkForError when Ok closes the message.
        /// </summary>
        private object objSender;

        public delegate void YesClicked();
        public event YesClicked Yes_Clicked;

        public delegate void NoClicked();
        public event NoClicked No_Clicked;

        /// <summary>
        /// Host window, whose KeyUp event is subscribed on load and unsubscribed on unload.
        /// </summary>
        Window wnd;
        /// <summary>
        /// Stops a second Loaded from repeating the lookup and subscribing the handlers twice;
        /// Unloaded resets it so the next load attaches them again.
        /// </summary>
        bool hasLoaded = false;
        #endregion


        static ErrorMessage()
        {
            // Makes WPF look up the default style keyed on this type, which supplies the template
            // that InitializeControls searches.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ErrorMessage), new FrameworkPropertyMetadata(typeof(ErrorMessage)));
        }
        public ErrorMessage()
        {

            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ErrorMessage_Loaded);
            this.Unloaded += new RoutedEventHandler(ErrorMessage_Unloaded);
        }


        #region Events methods

        private void ErrorMessage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can be raised more than once, for example when the control is removed
                // from the tree and added back.
                if (!hasLoaded)
                {

                    // Must be set before InitializeControls, because SetHandles subscribes to this
                    // window's KeyUp.
                    wnd = Window.GetWindow(this);
                    // A message placed Collapsed is loaded without being measured, so its
                    // template is applied here before the parts are looked up.
                    ApplyTemplate();
                    InitializeControls();
                    hasLoaded = true;
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Swallows one click after an Enter: with the shared flag true and
                // IsEnterKeyPressed true, the message stays up and only the flags below are
                // cleared, so a second click is needed to close it. In any other case it closes.
                if (!Common.IsErrorMessageShown || !IsEnterKeyPressed)
                {
                    this.Focus();
                    Close();
                    // Runs after Close, so the handler sees the message hidden and the shared flag
                    // already false.
                    Common.HandleOkForError(objSender);
                }
                // Cleared on both paths so a swallowed click leaves the next click free to close.
                Common.IsErrorMessageShown = false;
                IsEnterKeyPressed = false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        void ErrorMessage_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removing the handlers on unload keeps the host window's KeyUp from holding on to
                // this control and stops a later load from adding duplicates.
                SetHandles(false);
                hasLoaded = false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        #region Other Private Methods
        /// <summary>
        /// Each part is looked up only while its field is still null, so later loads keep the parts
        /// found the first time.
        /// </summary>
        private void InitializeControls()
        {
            try
            {
                //get the control here
                if (txtMessage == null)
                {
                    // FindName searches the applied template's namescope with this control as the
                    // templated parent; a name the template lacks gives null.
                    txtMessage = (TextBlock)this.Template.FindName("txtMessage", this);
                }
                if (txtMessageSmall == null)
                {
                    txtMessageSmall = (TextBlock)this.Template.FindName("txtMessageSmall", this);
                }
                if (btnYes == null)
                {
                    btnYes = (Button)this.Template.FindName("btnYes", this);
                }
                if (btnNo == null)
                {
                    btnNo = (Button)this.Template.FindName("btnNo", this);
                }
                if (btnOk == null)
                {
                    btnOk = (Button)this.Template.FindName("btnOk", this);
                }
                //attach handler here
                SetHandles(true);


            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Removal creates new delegate instances, which still match the ones added because
        /// delegates compare by target and method.
        /// </summary>
        private void SetHandles(bool boolSetHandles)
        {
            try
            {
                if (boolSetHandles)
                {
                    if (btnNo != null)
                    {
                        btnNo.Click += new RoutedEventHandler(btnNo_Click);
                    }
                    if (btnYes != null)
                    {
                        btnYes.Click += new RoutedEventHandler(btnYes_Click);
                        btnYes.LostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(btnYes_LostKeyboardFocus);
                    }
                    if (btnOk != null)
                    {
                        btnOk.Click += new RoutedEventHandler(btnOk_Click);
                        btnOk.LostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(btnOk_LostKeyboardFocus);
                    }
                    // Sits outside the null checks, so it needs the window found in
                    // ErrorMessage_Loaded.
                    wnd.KeyUp += new System.Windows.Input.KeyEventHandler(wnd_KeyUp);
                }
                else
                {
                    if (btnNo != null)
                    {
                        btnNo.Click -= new RoutedEventHandler(btnNo_Click);
                    }
                    if (btnYes != null)
                    {
                        btnYes.Click -= new RoutedEventHandler(btnYes_Click);
                        btnYes.LostKeyboardFocus -= new System.Windows.Input.KeyboardFocusChangedEventHandler(btnYes_LostKeyboardFocus);
                    }
                    if (btnOk != null)
                    {
                        btnOk.Click -= new RoutedEventHandler(btnOk_Click);
                        btnOk.LostKeyboardFocus -= new System.Windows.Input.KeyboardFocusChangedEventHandler(btnOk_LostKeyboardFocus);
                    }
                    wnd.KeyUp -= new System.Windows.Input.KeyEventHandler(wnd_KeyUp);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Enter is recorded only while Visible; a Hidden or Collapsed message ignores it.
        /// </summary>
        void wnd_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (this.Visibility == Visibility.Visible && e.Key == Key.Enter)
                {
                    IsEnterKeyPressed = true;
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }

        }
        /// <summary>
        /// While Yes is shown, losing focus from it moves focus to No, keeping the keyboard inside
        /// the message.
        /// </summary>
        private void btnYes_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                if (btnYes.Visibility == Visibility.Visible)
                {
                    btnNo.Focus();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Takes focus back whenever Ok loses it while visible, so focus cannot leave a message
        /// showing Ok.
        /// </summary>
        private void btnOk_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                if (btnOk.Visibility == Visibility.Visible)
                {
                    btnOk.Focus();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Hides the message first, then raises Yes_Clicked, then calls Common with the clicked
        /// button as sender rather than the stored objSender.
        /// </summary>
        public void btnYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
                if (Yes_Clicked != null)
                {
                    Yes_Clicked();
                }
                Common.HandleYesForError(sender);

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }

        }

        /// <summary>
        /// Same order as btnYes_Click: hide, raise No_Clicked, then pass the clicked button to
        /// Common.
        /// </summary>
        public void btnNo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
                if (No_Clicked != null)
                {
                    No_Clicked();
                }
                Common.HandleNoForError(sender);

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Before the template parts are found, txtMessage is null and the call does nothing.
        /// Button visibility is left as the last Open set it.
        /// </summary>
        public void Open(string Message, object sender)
        {

            try
            {
                if (txtMessage != null)
                {
                    txtMessage.Text = Message;
                    objSender = sender;
                    this.Visibility = Visibility.Visible;
                    Common.IsErrorMessageShown = true;
                }
               
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Sets only Ok's visibility; showCancel is not read here, and Yes and No keep whatever
        /// state they had.
        /// </summary>
        public void Open(string Message,object sender, bool showOkay, bool showCancel)
        {

            try
            {
                if (txtMessage != null)
                {
                    txtMessage.Text = Message;
                    objSender = sender;
                    this.Visibility = Visibility.Visible;
                    Common.IsErrorMessageShown = true;
                }
                if (showOkay)
                {
                    btnOk.Visibility = Visibility.Visible;
                }
                else
                {
                    btnOk.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        public void Open(string Message,string MessageSmall, object sender, bool showOkay, bool showNo, bool showYes)
        {

            try
            {
                if (txtMessage != null)
                {
                    txtMessage.Text = Message;                    
                    objSender = sender;
                    this.Visibility = Visibility.Visible;
                    Common.IsErrorMessageShown = true;
                }
                // Text is shown only for a non-empty MessageSmall; a null value passes this check,
                // while an empty string clears and collapses the block.
                if (txtMessageSmall != null && MessageSmall!=string.Empty)
                {
                   txtMessageSmall.Visibility=Visibility.Visible ;
                   txtMessageSmall.Text = MessageSmall;
                }
                else
                {
                    txtMessageSmall.Text = string.Empty;
                    txtMessageSmall.Visibility = Visibility.Collapsed;
                }
                // Every button's visibility is set on each call, so no state carries over from an
                // earlier message.
                if (showNo)
                {
                    btnNo.Visibility = Visibility.Visible;
                }
                else
                {
                    btnNo.Visibility = Visibility.Collapsed;
                }
                if (showYes)
                {
                    btnYes.Visibility = Visibility.Visible;
                }
                else
                {
                    btnYes.Visibility = Visibility.Collapsed;
                }
                if (showOkay)
                {
                    btnOk.Visibility = Visibility.Visible;
                }
                else
                {
                    btnOk.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Hidden keeps the control's layout space, unlike Collapsed, and makes wnd_KeyUp ignore
        /// Enter.
        /// </summary>
        private void Close()
        {
            this.Visibility = Visibility.Hidden;
            Common.IsErrorMessageShown = false;
        }


        /// <summary>
        /// Focus goes to Ok only when it exists and is visible; otherwise the call does nothing.
        /// </summary>
        public void SetFocusToOkButton()
        {
            if (btnOk != null && btnOk.Visibility == Visibility.Visible)
            {
                btnOk.Focus();
            }
        }
        public void SetFocusToNoButton()
        {
            // Unlike SetFocusToOkButton, the button's visibility is not checked here.
            if (btnNo != null)
            {
                btnNo.Focus();
            }
        }

        #endregion

       
    }
}
