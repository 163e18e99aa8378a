/*
 * A list box item whose template holds a check box kept in step with its own selection. Checking
 * the box selects the item, and selecting the item checks the box, in both directions. The
 * handlers are attached when the item loads, after its template parts are found, and removed when
 * it unloads.
 */
using System.Windows;
using System.Windows.Controls;
using BelreRio.Classes;
using BelreRio.CommonControls;
using System.Windows.Resources;
using BelreRio.DAL.Common;

namespace BelreRio.Objects
{
    /// <summary>
    /// EmailObject class
    /// </summary>
    public class EmailObject : ListBoxItem
    {
        #region Class Variables
        CheckBox _chbSendAttachment;
        Grid _grdMain;
        #endregion

        /// <summary>
        /// Default Constructor
        /// </summary>
        public EmailObject()
        {
            // The style is looked up only on a thread with no name. On a named thread the item
            // keeps whatever style it inherits.
            if (System.Threading.Thread.CurrentThread.Name == null)
            {
                this.Style = this.FindResource("ListBoxItemStyle") as Style;
            }
            // Template parts cannot be found until the template is applied, so setup waits for
            // Loaded instead of running in the constructor.
            this.Loaded += new RoutedEventHandler(EmailObject_Loaded);
            this.Unloaded += new RoutedEventHandler(EmailObject_Unloaded);
        }

        #region Event Handler
        /// <summary>
        /// Initialize the control
        /// </summary>
        void EmailObject_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeControls();
        }
        /// <summary>
        /// When list box item unloaded events.
        /// </summary>
        void EmailObject_Unloaded(object sender, RoutedEventArgs e)
        {
            // Do not listen to event on unloaded
            SetHandles(false);
        }
        #endregion

        /// <summary>
        /// Initialize Controls
        /// </summary>
        private void InitializeControls()
        {
            Focusable = false;

            // Both parts are optional by type: a template without them leaves the fields null. The
            // check box handlers are then skipped, but the selection handlers are still attached.
            _grdMain = Template.FindName("grdMain", this) as Grid;
            _chbSendAttachment = Template.FindName("chbSendAttachment", this) as CheckBox;

            // Set the handle for the events
            SetHandles(true);
        }
        /// <summary>
        /// UnChecked
        /// </summary>
        void _chbSendAttachment_Unchecked(object sender, RoutedEventArgs e)
        {
            // The two-way sync does not loop: setting IsSelected or IsChecked to the value it
            // already has raises no further Checked, Unchecked, Selected or Unselected event.
            IsSelected = false;
        }
        /// <summary>
        /// Checked
        /// </summary>
        void _chbSendAttachment_Checked(object sender, RoutedEventArgs e)
        {
            IsSelected = true;
        }

        /// <summary>
        /// Set event handlers
        /// </summary>
        private void SetHandles(bool ToSetHandle)
        {
            if (ToSetHandle)
            {
                if (_chbSendAttachment != null)
                {
                    // Selection changes are handled too, so selecting the item with the mouse or
                    // the keyboard also updates the check box.
                    _chbSendAttachment.Checked += new RoutedEventHandler(_chbSendAttachment_Checked);
                    _chbSendAttachment.Unchecked += new RoutedEventHandler(_chbSendAttachment_Unchecked);
                }
                //add handle for selected and unselected event
                this.Selected += new RoutedEventHandler(EmailObject_Selected);
                this.Unselected  += new RoutedEventHandler(EmailObject_Unselected);
            }
            else
            {
                if (_chbSendAttachment != null)
                {
                    // Removal works with new delegate instances because delegates with the same
                    // target and method compare equal. After Unloaded, a later Loaded attaches
                    // them again.
                    _chbSendAttachment.Checked -= new RoutedEventHandler(_chbSendAttachment_Checked);
                    _chbSendAttachment.Unchecked -= new RoutedEventHandler(_chbSendAttachment_Unchecked);
                }
                //remove handle for selected and unselected event
                this.Selected -= new RoutedEventHandler(EmailObject_Selected);
                this.Unselected -= new RoutedEventHandler(EmailObject_Unselected);
            }
        }
        /// <summary>
        /// UnSelected
        /// </summary>
        void EmailObject_Unselected(object sender, RoutedEventArgs e)
        {
            // Uses the check box found in InitializeControls, so this handler depends on the
            // template containing chbSendAttachment.
            _chbSendAttachment.IsChecked = false;
        }
        /// <summary>
        /// Selected
        /// </summary>
        void EmailObject_Selected(object sender, RoutedEventArgs e)
        {
            _chbSendAttachment.IsChecked = true;
        }
    }
}
