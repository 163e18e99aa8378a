/*
 * Shows an about panel whose parts come from its control template. When loaded, it finds the OK
 * button and version text block by name, hooks the button's Click and fills the text with a
 * resource string plus the version of the assembly loaded by the name EvlaRix. Unloading unhooks
 * the click so a later reload does not attach it twice. OK only raises AboutUsOK_Clicked, and each
 * handler logs exceptions through ExceptionLogger rather than letting them escape.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using LorvoVan.Common;
using System.Reflection;

namespace BelreRio.Controls
{
    public partial class AboutScreen : UserControl
    {
        #region Private Members

        /// <summary>
        /// Both fields stay null until InitializeControls finds them in the template; a missing
        /// part, or one of another type, leaves them null.
        /// </summary>
        private Button _btnOk;
        private TextBlock _tblVersion;

        #endregion

        #region Public Event

        /// <summary>
        /// Subscribers receive no sender and no arguments.
        /// </summary>
        public delegate void AboutUsOK();
        public event AboutUsOK AboutUsOK_Clicked;

        #endregion

        #region Constructor
        public AboutScreen()
        {
            InitializeComponent();
            // Template parts exist only after the template is applied, so lookup waits for Loaded.
            // Loaded and Unloaded can each fire more than once, and SetHandles pairs them.
            this.Loaded += new RoutedEventHandler(AboutScreen_Loaded);
            this.Unloaded += new RoutedEventHandler(AboutScreen_Unloaded);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        ///  This method tracks the Unloaded event for the screen
        /// </summary>
        void AboutScreen_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                SetHandles(false);
            }
            #region Catch
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            #endregion
        }

        /// <summary>
        ///  This method tracks the Loaded event for the screen
        /// </summary>
        void AboutScreen_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The controls must be found first, or SetHandles sees a null button and attaches
                // nothing.
                InitializeControls();
                SetHandles(true);

                //To get the assembly version....//
                Assembly objAssemblyInfo = Assembly.Load("EvlaRix");
                AssemblyName objName = objAssemblyInfo.GetName();
                Version objVersion = objName.Version;
                _tblVersion.Text = this.FindResource("SC_Version").ToString() + " " + objVersion.ToString();

            }
            #region Catch 
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            #endregion
        }
        /// <summary>
        /// Initiallization of buttons and text blocks.
        /// </summary>
        private void InitializeControls()
        {
            if (_btnOk == null)
                _btnOk = Template.FindName("btnOK", this) as Button;

            if (_tblVersion == null)
                _tblVersion = Template.FindName("tblVersion", this) as TextBlock;
        }
        /// <summary>
        /// Setting the event handler for various button events.
        /// </summary>
        private void SetHandles(bool boolSetHandlers)
        {
            if (boolSetHandlers)
            {
                if (_btnOk != null)
                    _btnOk.Click += new RoutedEventHandler(_btnOk_Click);
            }
            else
            {
                if (_btnOk != null)
                    _btnOk.Click -= new RoutedEventHandler(_btnOk_Click);
            }
        }
        #endregion

        #region Button Clicks
        private void _btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (AboutUsOK_Clicked != null)
                {
                    AboutUsOK_Clicked();
                }

            }
            #region Catch
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            #endregion

        }
        #endregion
    }
}
