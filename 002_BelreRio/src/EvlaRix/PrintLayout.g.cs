#pragma warning disable 1591

namespace EvlaRix {
    
    
    /// <summary>
    /// PrintLayout
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class PrintLayout : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        #line 32 "PrintLayout.xaml"
        internal System.Windows.Controls.Grid grdOuter;
        
        #line default
        #line hidden
        
        
        #line 37 "PrintLayout.xaml"
        internal System.Windows.Controls.Grid grdWeekView;
        
        #line default
        #line hidden
        
        
        #line 42 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblPrintWeekHeading;
        
        #line default
        #line hidden
        
        
        #line 67 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdDateTime;
        
        #line default
        #line hidden
        
        
        #line 75 "PrintLayout.xaml"
        internal System.Windows.Controls.Image imgHp;
        
        #line default
        #line hidden
        
        
        #line 81 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblEventsForDay;
        
        #line default
        #line hidden
        
        
        #line 86 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblDateTimeForPrint;
        
        #line default
        #line hidden
        
        
        #line 95 "PrintLayout.xaml"
        internal System.Windows.Controls.Grid grdWeekViewDisplay;
        
        #line default
        #line hidden
        
        
        #line 111 "PrintLayout.xaml"
        internal System.Windows.Shapes.Path pthArrowUp;
        
        #line default
        #line hidden
        
        
        #line 118 "PrintLayout.xaml"
        internal System.Windows.Shapes.Path pthArrow;
        
        #line default
        #line hidden
        
        
        #line 127 "PrintLayout.xaml"
        internal System.Windows.Controls.Border PrintLayoutContainer;
        
        #line default
        #line hidden
        
        
        #line 133 "PrintLayout.xaml"
        internal System.Windows.Controls.StackPanel spnlNotes;
        
        #line default
        #line hidden
        
        
        #line 139 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblNotes;
        
        #line default
        #line hidden
        
        
        #line 148 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdNotes1;
        
        #line default
        #line hidden
        
        
        #line 149 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdNotes2;
        
        #line default
        #line hidden
        
        
        #line 150 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdNotes3;
        
        #line default
        #line hidden
        
        
        #line 153 "PrintLayout.xaml"
        internal System.Windows.Controls.StackPanel spnlNotesContainer;
        
        #line default
        #line hidden
        
        
        #line 154 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdNotes5;
        
        #line default
        #line hidden
        
        
        #line 155 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdNotes6;
        
        #line default
        #line hidden
        
        
        #line 156 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdNotes7;
        
        #line default
        #line hidden
        
        
        #line 157 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdNotes8;
        
        #line default
        #line hidden
        
        
        #line 158 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdNotes9;
        
        #line default
        #line hidden
        
        
        #line 159 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdNotes10;
        
        #line default
        #line hidden
        
        
        #line 160 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdNotes11;
        
        #line default
        #line hidden
        
        
        #line 165 "PrintLayout.xaml"
        internal System.Windows.Controls.Grid grdContainer;
        
        #line default
        #line hidden
        
        
        #line 176 "PrintLayout.xaml"
        internal BelreRio.Controls.DateSelector CurrentMonth;
        
        #line default
        #line hidden
        
        
        #line 181 "PrintLayout.xaml"
        internal BelreRio.Controls.DateSelector NextMonth;
        
        #line default
        #line hidden
        
        
        #line 186 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdTodayEvents;
        
        #line default
        #line hidden
        
        
        #line 188 "PrintLayout.xaml"
        internal System.Windows.Controls.StackPanel spnlTodayEvents;
        
        #line default
        #line hidden
        
        
        #line 189 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdTodayEventsText;
        
        #line default
        #line hidden
        
        
        #line 190 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblTodayEvents;
        
        #line default
        #line hidden
        
        
        #line 195 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblAllDay;
        
        #line default
        #line hidden
        
        
        #line 200 "PrintLayout.xaml"
        internal System.Windows.Controls.ListBox lbxAllDayEvents;
        
        #line default
        #line hidden
        
        
        #line 213 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdLstBxSeperator;
        
        #line default
        #line hidden
        
        
        #line 217 "PrintLayout.xaml"
        internal System.Windows.Controls.ListBox lbxSingleDayEvents;
        
        #line default
        #line hidden
        
        
        #line 230 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdEventsForWeekView;
        
        #line default
        #line hidden
        
        
        #line 232 "PrintLayout.xaml"
        internal System.Windows.Controls.StackPanel spnlEventsForWeekView;
        
        #line default
        #line hidden
        
        
        #line 233 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdEventsTextForWeekView;
        
        #line default
        #line hidden
        
        
        #line 234 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblEventsForWeekViewHeading;
        
        #line default
        #line hidden
        
        
        #line 240 "PrintLayout.xaml"
        internal System.Windows.Controls.ListBox lbxEventsForWeekView;
        
        #line default
        #line hidden
        
        
        #line 253 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdRepeatedEvents;
        
        #line default
        #line hidden
        
        
        #line 255 "PrintLayout.xaml"
        internal System.Windows.Controls.StackPanel spnlRepeatedEvents;
        
        #line default
        #line hidden
        
        
        #line 256 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdRepeatedEventsText;
        
        #line default
        #line hidden
        
        
        #line 257 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblRepeatedEvents;
        
        #line default
        #line hidden
        
        
        #line 259 "PrintLayout.xaml"
        internal System.Windows.Controls.StackPanel spnlDailyRepeatedEventsForWeekView;
        
        #line default
        #line hidden
        
        
        #line 264 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblDaily;
        
        #line default
        #line hidden
        
        
        #line 274 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdSeperator;
        
        #line default
        #line hidden
        
        
        #line 279 "PrintLayout.xaml"
        internal System.Windows.Controls.ListBox lbxRepeatedEventsDaily;
        
        #line default
        #line hidden
        
        
        #line 292 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdDailySepratorForWeekView;
        
        #line default
        #line hidden
        
        
        #line 297 "PrintLayout.xaml"
        internal System.Windows.Controls.StackPanel spnlWeeklyRepeatedEventsForWeekView;
        
        #line default
        #line hidden
        
        
        #line 302 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblWeekly;
        
        #line default
        #line hidden
        
        
        #line 311 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdSeperatorWeekly;
        
        #line default
        #line hidden
        
        
        #line 316 "PrintLayout.xaml"
        internal System.Windows.Controls.ListBox lbxRepeatedEventsWeekly;
        
        #line default
        #line hidden
        
        
        #line 329 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdMultiDayEvents;
        
        #line default
        #line hidden
        
        
        #line 331 "PrintLayout.xaml"
        internal System.Windows.Controls.StackPanel spnlMultiDayEvents;
        
        #line default
        #line hidden
        
        
        #line 332 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdAllMultyEventsText;
        
        #line default
        #line hidden
        
        
        #line 333 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblAllMultyEvents;
        
        #line default
        #line hidden
        
        
        #line 335 "PrintLayout.xaml"
        internal System.Windows.Controls.StackPanel spnlAllDayEventsForWeekView;
        
        #line default
        #line hidden
        
        
        #line 340 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblAllDayEvents;
        
        #line default
        #line hidden
        
        
        #line 355 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdAllDay;
        
        #line default
        #line hidden
        
        
        #line 358 "PrintLayout.xaml"
        internal System.Windows.Controls.ListBox lbxAllDayEventsForWeek;
        
        #line default
        #line hidden
        
        
        #line 371 "PrintLayout.xaml"
        internal System.Windows.Controls.StackPanel spnlMultiDayEventsForWeekView;
        
        #line default
        #line hidden
        
        
        #line 376 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblMultiDayEvents;
        
        #line default
        #line hidden
        
        
        #line 391 "PrintLayout.xaml"
        internal System.Windows.Controls.Border brdMultyDay;
        
        #line default
        #line hidden
        
        
        #line 397 "PrintLayout.xaml"
        internal System.Windows.Controls.ListBox lbxMultiDayEvents;
        
        #line default
        #line hidden
        
        
        #line 413 "PrintLayout.xaml"
        internal System.Windows.Controls.Grid spnlPageNo;
        
        #line default
        #line hidden
        
        
        #line 417 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblUserName;
        
        #line default
        #line hidden
        
        
        #line 428 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblPage;
        
        #line default
        #line hidden
        
        
        #line 433 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblPageNo;
        
        #line default
        #line hidden
        
        
        #line 439 "PrintLayout.xaml"
        internal System.Windows.Controls.TextBlock tblDateTime;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        public static readonly System.Windows.DependencyProperty ContentForPrintProperty = System.Windows.DependencyProperty.Register("ContentForPrint", typeof(System.Windows.UIElement), typeof(PrintLayout));
        
        public System.Windows.UIElement ContentForPrint {
            get {
                return ((System.Windows.UIElement)(this.GetValue(ContentForPrintProperty)));
            }
            set {
                this.SetValue(ContentForPrintProperty, value);
            }
        }

        public PrintLayout()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/EvlaRix;component/printlayout.xaml", System.UriKind.Relative);
            
            #line 1 "PrintLayout.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.grdOuter = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.grdWeekView = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.tblPrintWeekHeading = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 4:
            this.brdDateTime = ((System.Windows.Controls.Border)(target));
            return;
            case 5:
            this.imgHp = ((System.Windows.Controls.Image)(target));
            return;
            case 6:
            this.tblEventsForDay = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 7:
            this.tblDateTimeForPrint = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 8:
            this.grdWeekViewDisplay = ((System.Windows.Controls.Grid)(target));
            return;
            case 9:
            this.pthArrowUp = ((System.Windows.Shapes.Path)(target));
            return;
            case 10:
            this.pthArrow = ((System.Windows.Shapes.Path)(target));
            return;
            case 11:
            this.PrintLayoutContainer = ((System.Windows.Controls.Border)(target));
            return;
            case 12:
            this.spnlNotes = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 13:
            this.tblNotes = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 14:
            this.brdNotes1 = ((System.Windows.Controls.Border)(target));
            return;
            case 15:
            this.brdNotes2 = ((System.Windows.Controls.Border)(target));
            return;
            case 16:
            this.brdNotes3 = ((System.Windows.Controls.Border)(target));
            return;
            case 17:
            this.spnlNotesContainer = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 18:
            this.brdNotes5 = ((System.Windows.Controls.Border)(target));
            return;
            case 19:
            this.brdNotes6 = ((System.Windows.Controls.Border)(target));
            return;
            case 20:
            this.brdNotes7 = ((System.Windows.Controls.Border)(target));
            return;
            case 21:
            this.brdNotes8 = ((System.Windows.Controls.Border)(target));
            return;
            case 22:
            this.brdNotes9 = ((System.Windows.Controls.Border)(target));
            return;
            case 23:
            this.brdNotes10 = ((System.Windows.Controls.Border)(target));
            return;
            case 24:
            this.brdNotes11 = ((System.Windows.Controls.Border)(target));
            return;
            case 25:
            this.grdContainer = ((System.Windows.Controls.Grid)(target));
            return;
            case 26:
            this.CurrentMonth = ((BelreRio.Controls.DateSelector)(target));
            return;
            case 27:
            this.NextMonth = ((BelreRio.Controls.DateSelector)(target));
            return;
            case 28:
            this.brdTodayEvents = ((System.Windows.Controls.Border)(target));
            return;
            case 29:
            this.spnlTodayEvents = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 30:
            this.brdTodayEventsText = ((System.Windows.Controls.Border)(target));
            return;
            case 31:
            this.tblTodayEvents = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 32:
            this.tblAllDay = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 33:
            this.lbxAllDayEvents = ((System.Windows.Controls.ListBox)(target));
            return;
            case 34:
            this.brdLstBxSeperator = ((System.Windows.Controls.Border)(target));
            return;
            case 35:
            this.lbxSingleDayEvents = ((System.Windows.Controls.ListBox)(target));
            return;
            case 36:
            this.brdEventsForWeekView = ((System.Windows.Controls.Border)(target));
            return;
            case 37:
            this.spnlEventsForWeekView = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 38:
            this.brdEventsTextForWeekView = ((System.Windows.Controls.Border)(target));
            return;
            case 39:
            this.tblEventsForWeekViewHeading = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 40:
            this.lbxEventsForWeekView = ((System.Windows.Controls.ListBox)(target));
            return;
            case 41:
            this.brdRepeatedEvents = ((System.Windows.Controls.Border)(target));
            return;
            case 42:
            this.spnlRepeatedEvents = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 43:
            this.brdRepeatedEventsText = ((System.Windows.Controls.Border)(target));
            return;
            case 44:
            this.tblRepeatedEvents = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 45:
            this.spnlDailyRepeatedEventsForWeekView = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 46:
            this.tblDaily = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 47:
            this.brdSeperator = ((System.Windows.Controls.Border)(target));
            return;
            case 48:
            this.lbxRepeatedEventsDaily = ((System.Windows.Controls.ListBox)(target));
            return;
            case 49:
            this.brdDailySepratorForWeekView = ((System.Windows.Controls.Border)(target));
            return;
            case 50:
            this.spnlWeeklyRepeatedEventsForWeekView = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 51:
            this.tblWeekly = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 52:
            this.brdSeperatorWeekly = ((System.Windows.Controls.Border)(target));
            return;
            case 53:
            this.lbxRepeatedEventsWeekly = ((System.Windows.Controls.ListBox)(target));
            return;
            case 54:
            this.brdMultiDayEvents = ((System.Windows.Controls.Border)(target));
            return;
            case 55:
            this.spnlMultiDayEvents = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 56:
            this.brdAllMultyEventsText = ((System.Windows.Controls.Border)(target));
            return;
            case 57:
            this.tblAllMultyEvents = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 58:
            this.spnlAllDayEventsForWeekView = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 59:
            this.tblAllDayEvents = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 60:
            this.brdAllDay = ((System.Windows.Controls.Border)(target));
            return;
            case 61:
            this.lbxAllDayEventsForWeek = ((System.Windows.Controls.ListBox)(target));
            return;
            case 62:
            this.spnlMultiDayEventsForWeekView = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 63:
            this.tblMultiDayEvents = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 64:
            this.brdMultyDay = ((System.Windows.Controls.Border)(target));
            return;
            case 65:
            this.lbxMultiDayEvents = ((System.Windows.Controls.ListBox)(target));
            return;
            case 66:
            this.spnlPageNo = ((System.Windows.Controls.Grid)(target));
            return;
            case 67:
            this.tblUserName = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 68:
            this.tblPage = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 69:
            this.tblPageNo = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 70:
            this.tblDateTime = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
