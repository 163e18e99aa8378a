using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using BelreRio.Controls;
using BelreRio.DAL.Common;
using LorvoVan.Common;

namespace SmartCenter_Hosted_Application
{
    /// <summary>
    /// Interaction logic for SmallLayout.xaml
    /// </summary>
    public partial class SmallLayout : UserControl
    {
        CommonDataFunctions objCommonDataFunc = CommonDataFunctions.Instance;
        BelreRio.Controls.DateSelector uc_DateSelector;

        public SmallLayout()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(SmallLayout_Loaded);
        }

        private void SmallLayout_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is re-added to the tree. The guard keeps
                // a single date selector child.
                if (uc_DateSelector == null)
                {
                    // The tile shows only the current month, so the selector is disabled and does
                    // not take input.
                    uc_DateSelector = new BelreRio.Controls.DateSelector(System.DateTime.Now, "");
                    uc_DateSelector.LayoutStyle = LayoutContainer.Small;
                    uc_DateSelector.IsEnabled = false;
                    this.grdMonthTab.Children.Add(uc_DateSelector);
                    // The tile's grid is the visual of a VisualBrush, outside the window's tree,
                    // so the selector never gets Loaded: it is loaded as a printed page loads it.
                    uc_DateSelector.LoadDateSelectorForPrinting(uc_DateSelector.MonthDate);
                }
                this.InsertDate();
            }
            catch (Exception _objException)
            {
                ExceptionLogger.AppendToLog(_objException);
            }
        }

        /// <summary>
        /// This method is used to refresh the small view
        /// </summary>
        public void RefreshSmallView()
        {
            try
            {
                // Compares against the first day of the current month. The selector is rebound
                // only when the month or year has rolled over, or when a forced refresh is
                // pending.
                DateTime current = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

                if (uc_DateSelector != null)
                {
                    if (uc_DateSelector.MonthDate.Month != current.Month || uc_DateSelector.MonthDate.Year != current.Year || objCommonDataFunc.boolForceRefreshCalendarView == true)
                    {
                        uc_DateSelector.BindDaysList(current);
                        if (objCommonDataFunc.boolForceRefreshCalendarView)
                        {
                            // The force flag is shared through the CommonDataFunctions instance.
                            // It is cleared after one rebind so that later refreshes skip the
                            // rebinding.
                            objCommonDataFunc.boolForceRefreshCalendarView = false;
                        }
                    }
                }
                this.InsertDate();
            }
            catch (Exception _objException)
            {
                ExceptionLogger.AppendToLog(_objException);
            }
        }

        //This method is used to update date on small layout control
        public void RefreshView()
        {
            if (uc_DateSelector != null)
            {
                this.uc_DateSelector.BindDaysList(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1));
                this.InsertDate();
            }
        }

        /// <summary>
        /// Shows the name of the current month
        /// </summary>
        private void InsertDate()
        {
            try
            {
                // Uses the current culture's month name, so the text follows the user's regional
                // settings.
                tblMonthName.Text = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(DateTime.Now.Month);
            }
            catch (Exception _objException)
            {
                ExceptionLogger.AppendToLog(_objException);
            }
        }
    }
}
