/*
 * Lets the user pick a folder and type a name for an .ics calendar file in a tree of Libraries,
 * Desktop and fixed drives, then reports the choice. LoadFileBrowser fills txtPath, shows the
 * loader and starts a BackgroundWorker; its DoWork builds plain structTreeViewItem records on a
 * separate STA thread. RunWorkerCompleted hides the loader, posts BindTreeView to turn the records
 * into FileBrowserTreeViewItem nodes, then selects the initial path. Deeper levels load when a
 * node expands, and selection, expansion and clicks rebuild the breadcrumb in tvwCurrenPath. OK
 * creates the file if it is missing and raises the static OnCloseFileBrowser; Cancel raises it
 * with an empty string.
 */
#pragma warning disable 931
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Printing;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace BelreRio.Controls
{
    /// <summary>
    /// Interaction logic for FileBrowser.xaml
    /// </summary>
    public partial class FileBrowser : UserControl
    {

        /// <summary>
        /// Holds the chain of tree headers, such as C:\Cal or Libraries\Documents, rather than a
        /// guaranteed disk path. Setting it also recomputes CurrentMappedParent through
        /// GetParentDirectoryPath, which yields an empty string for empty input or a root.
        /// </summary>
        public string CurrentMappedPath
        {
            get { return strCurrentMappedPath; }
            set { strCurrentMappedPath = value; CurrentMappedParent = GetParentDirectoryPath(value); }
        }

        public string CurrentMappedParent
        {
            get { return strCurrentMappedParent; }
            set { strCurrentMappedParent = value; }
        }

        public string CurrentPathParent
        {
            get { return strCurrentPathParent; }
            set { strCurrentPathParent = value; }
        }

        /// <summary>
        /// Like CurrentMappedPath, setting this recomputes CurrentMappedParent from the new value.
        /// AddSelectedNodeToCurrentPath(string) then copies that parent into CurrentPathParent, so
        /// the order of those three assignments matters.
        /// </summary>
        public string CurrentPath
        {
            get { return strCurrentPath; }
            set { strCurrentPath = value; CurrentMappedParent = GetParentDirectoryPath(value); }
        }

        /// <summary>
        /// The file that the last OK created; empty when OK picked a file that was there.
        /// </summary>
        public string CreatedFilePath { get; private set; }

        /// <summary>
        /// Receives the mapped path of the chosen file from OK, or an empty string from Cancel.
        /// </summary>
        public delegate void CloseFileBrowser(string FilePath);

        /// <summary>
        /// Static, so every subscriber hears the close of every FileBrowser instance. btnOK_Click
        /// does none of its work, not even creating the file, while nothing is subscribed.
        /// </summary>
        public static event CloseFileBrowser OnCloseFileBrowser;

        string strCurrentPath = string.Empty;
        string strCurrentPathParent = string.Empty;
        string strCurrentMappedPath = string.Empty;
        string strCurrentMappedParent = string.Empty;
        /// <summary>
        /// The single character used both to join paths and to split them in SelectTreeviewItem and
        /// AddSelectedNodeToCurrentPath. Mapped paths must therefore be built with this same
        /// character, or the lookup by segment fails.
        /// </summary>
        char DirectorySepratorChracter = System.IO.Path.DirectorySeparatorChar;

        //Global Fields
        bool boolHasLoaded = false;
        TextBox tbxFileLocation;
        StackPanel spnlTreeViewHorizontal;
        ScrollViewer scvCurrentPath;
        /// <summary>
        /// Drag-to-scroll state for scvTvwDirectory. IsMouseDown is set on press and cleared after
        /// release or leave. previousX/previousY hold the last point that actually caused a scroll.
        /// </summary>
        bool IsMouseDown = false;
        double offsetLeft;
        double offsetTop;
        double currentX, currentY;
        double previousX, previousY;
        /// <summary>
        /// The path passed to LoadFileBrowser. DoWork hands it to CallGetDetailsForTreeViewThread,
        /// which stores it in strSelectionPath for selection once the tree is bound.
        /// </summary>
        string strInitialPath = string.Empty;
        //Flag set to true if the new folder could not be created
        bool IsFolderNameMaxLengthExceeded = false;
        /// <summary>
        /// Recreated on every Loaded event. SetHandles attaches DoWork and RunWorkerCompleted to
        /// this instance, so LoadFileBrowser only works after the control has loaded.
        /// </summary>
        BackgroundWorker BackgroundWorkerInstance = null;
        /// <summary>
        /// True from LoadFileBrowser until RunWorkerCompleted. While it is set, tvwDirectory keeps
        /// pulling keyboard focus back, and ExpandTreeViewItem defers folder loading through the
        /// dispatcher instead of loading at once.
        /// </summary>
        bool IsLoaderAnimationOn = false;
        string strSelectionPath = string.Empty;
        /// <summary>
        /// The loader element that Loader_onShowPreloader adds to grdMain and
        /// Loader_onHidePreloader removes.
        /// </summary>
        Loader loader = Loader.getpreloaderinstance();
        /// <summary>
        /// Written by GetDetailsForTreeView on its own STA thread and read by DoWork only after
        /// that thread has ended. The polling loop in CallGetDetailsForTreeViewThread provides that
        /// ordering.
        /// </summary>
        List<structTreeViewItem> lstTreeViewItems;
        //Style of the tree's items, found on the UI thread for the thread that builds the tree
        Style treeViewItemStyleVertical;

        /// <summary>
        /// InitializeComponent creates the named XAML elements that every handler below uses. All
        /// other event wiring waits for Loaded, so that the template parts looked up there exist
        /// first.
        /// </summary>
        public FileBrowser()
        {
            if (!boolHasLoaded)
            {
                this.InitializeComponent();
                this.Loaded += new RoutedEventHandler(FileBrowser_Loaded);
                this.Unloaded += new RoutedEventHandler(FileBrowser_Unloaded);
                boolHasLoaded = true;
            }
        }

        #region FileBrowser_Events

        /// <summary>
        /// Template parts exist only after the tree view's template is applied, so it is applied
        /// here first: the browser loads inside a settings screen that may still be collapsed.
        /// They are cached across repeated loads.
        /// </summary>
        private void FileBrowser_Loaded(object sender, RoutedEventArgs e)
        {
            tvwCurrenPath.ApplyTemplate();
            if (tbxFileLocation == null)
                tbxFileLocation = tvwCurrenPath.Template.FindName("tblFileLocation", tvwCurrenPath) as TextBox;
            if (spnlTreeViewHorizontal == null)
                spnlTreeViewHorizontal = tvwCurrenPath.Template.FindName("spnlTreeViewHorizontal", tvwCurrenPath) as StackPanel;
            if (scvCurrentPath == null)
                scvCurrentPath = tvwCurrenPath.Template.FindName("scvCurrentPath", tvwCurrenPath) as ScrollViewer;
            // Unloaded detached the handlers from the previous worker before this one replaced it,
            // so SetHandles(true) wires the fresh worker exactly once.
            BackgroundWorkerInstance = new BackgroundWorker();
            SetHandles(true);
        }
        /// <summary>
        /// Detaching here matters most for the static events Common.HandleOkOnError and the Loader
        /// events. Left attached, they would keep calling into an unloaded control.
        /// </summary>
        private void FileBrowser_Unloaded(object sender, RoutedEventArgs e)
        {
            SetHandles(false);
            boolHasLoaded = true;
        }
        #endregion

        #region SetHandles
        /// <summary>
        /// Used to attach/detach  the evvent handlers
        /// </summary>
        /// <param name="boolSethandler">true:attach the events;false:detach the events</param>
        private void SetHandles(bool boolSethandler)
        {
            // Removal builds new delegate objects, but delegates compare equal by target and
            // method, so -= still removes the matching handler. Two Loaded events without an
            // Unloaded between them would attach every handler twice. Handlers that BindTreeView
            // puts on tree items are not managed here.
            if (boolSethandler)
            {
                //Attach Button Events
                btnOK.Click += new RoutedEventHandler(btnOK_Click);
                btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
                txtPath.TextChanged += new TextChangedEventHandler(txtPath_TextChanged);
                txtPath.KeyDown += new KeyEventHandler(txtPath_KeyDown);
                btnCreateNewFolder.Click += new RoutedEventHandler(btnCreateNewFolder_Click);

                //Events Attached to TreeView
                tvwDirectory.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(tvwDirectory_SelectedItemChanged);
                tvwDirectory.KeyDown += new KeyEventHandler(tvwDirectory_KeyDown);
                tvwDirectory.LostKeyboardFocus += tvwDirectory_LostKeyboardFocus;
                // The breadcrumb text box comes from the tree view's template and may be absent,
                // so its handlers are wired only when FindName found it.
                if (tbxFileLocation != null)
                {
                    tbxFileLocation.GotFocus += new RoutedEventHandler(tbxFileLocation_GotFocus);
                    tbxFileLocation.LostFocus += new RoutedEventHandler(tbxFileLocation_LostFocus);
                    tbxFileLocation.KeyDown += new KeyEventHandler(tbxFileLocation_KeyDown);
                }

                btnOK.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(btnOK_LostKeyboardFocus);

                scvTvwDirectory.PreviewMouseMove += new MouseEventHandler(scvTvwDirectory_PreviewMouseMove);
                scvTvwDirectory.PreviewMouseDown += new MouseButtonEventHandler(scvTvwDirectory_PreviewMouseDown);
                scvTvwDirectory.PreviewMouseUp += new MouseButtonEventHandler(scvTvwDirectory_PreviewMouseUp);
                scvTvwDirectory.MouseLeave += new MouseEventHandler(scvTvwDirectory_MouseLeave);
                // A static event, so while this control is loaded it reacts to HandleOkOnError
                // raised from anywhere in the application.
                BelreRio.CommonControls.Common.HandleOkOnError += new BelreRio.CommonControls.Common.handleOkOnError(Common_HandleOkOnError);
                //Attachevents for background worker
                if (BackgroundWorkerInstance != null)
                {
                    BackgroundWorkerInstance.DoWork += new DoWorkEventHandler(BackgroundWorkerInstance_DoWork);
                    BackgroundWorkerInstance.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorkerInstance_RunWorkerCompleted);
                }
                Loader.onShowPreloader += new BelreRio.Controls.Loader.showpreloader(Loader_onShowPreloader);
                Loader.onHidePreloader += new BelreRio.Controls.Loader.hidepreloader(Loader_onHidePreloader);
            }


            else
            {
                //Dettach Button Events
                btnOK.Click -= new RoutedEventHandler(btnOK_Click);
                btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
                txtPath.TextChanged -= new TextChangedEventHandler(txtPath_TextChanged);
                txtPath.KeyDown -= new KeyEventHandler(txtPath_KeyDown);
                btnCreateNewFolder.Click -= new RoutedEventHandler(btnCreateNewFolder_Click);

                //Events detached to TreeView
                tvwDirectory.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(tvwDirectory_SelectedItemChanged);
                tvwDirectory.KeyDown -= new KeyEventHandler(tvwDirectory_KeyDown);
                tvwDirectory.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(tvwDirectory_LostKeyboardFocus);
                if (tbxFileLocation != null)
                {
                    tbxFileLocation.GotFocus -= new RoutedEventHandler(tbxFileLocation_GotFocus);
                    tbxFileLocation.LostFocus -= new RoutedEventHandler(tbxFileLocation_LostFocus);
                    tbxFileLocation.KeyDown -= new KeyEventHandler(tbxFileLocation_KeyDown);
                }

                btnOK.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(btnOK_LostKeyboardFocus);

                scvTvwDirectory.PreviewMouseMove -= new MouseEventHandler(scvTvwDirectory_PreviewMouseMove);
                scvTvwDirectory.PreviewMouseDown -= new MouseButtonEventHandler(scvTvwDirectory_PreviewMouseDown);
                scvTvwDirectory.PreviewMouseUp -= new MouseButtonEventHandler(scvTvwDirectory_PreviewMouseUp);
                scvTvwDirectory.MouseLeave -= new MouseEventHandler(scvTvwDirectory_MouseLeave);
                BelreRio.CommonControls.Common.HandleOkOnError -= new BelreRio.CommonControls.Common.handleOkOnError(Common_HandleOkOnError);
                //Dettach Events for background worker
                if (BackgroundWorkerInstance != null)
                {
                    BackgroundWorkerInstance.DoWork -= new DoWorkEventHandler(BackgroundWorkerInstance_DoWork);
                    BackgroundWorkerInstance.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(BackgroundWorkerInstance_RunWorkerCompleted);
                }

                Loader.onShowPreloader -= new BelreRio.Controls.Loader.showpreloader(Loader_onShowPreloader);
                Loader.onHidePreloader -= new BelreRio.Controls.Loader.hidepreloader(Loader_onHidePreloader);
            }
        }
        #endregion

        #region LoaderEvents

        /// <summary>
        /// While the tree is being built, focus that leaves the tree is sent straight back, so
        /// keyboard input cannot reach the other controls during loading.
        /// </summary>
        private void tvwDirectory_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (IsLoaderAnimationOn)
            {
                tvwDirectory.Focus();
            }
        }

        /// <summary>
        /// Removing the loader before stopping its animation takes it out of view first. Any
        /// failure is only logged.
        /// </summary>
        private void Loader_onHidePreloader()
        {
            try
            {
                grdMain.Children.Remove(loader);
                loader.StopAnim();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void Loader_onShowPreloader()
        {
            try
            {
                // Removing before adding lets a repeated show succeed, because WPF refuses to add
                // an element that is already a child of the same panel.
                grdMain.Children.Remove(loader);
                grdMain.Children.Add(loader);
                loader.StartAnim();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        #region BackgroundWorker Events
        /// <summary>
        /// Raised on the UI thread that called RunWorkerAsync. If DoWork failed, e.Result is null
        /// and BindTreeView adds nothing.
        /// </summary>
        private void BackgroundWorkerInstance_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Loader.hidepreloaderevent();
                this.UpdateLayout();
                object objtreeviewitems = e.Result;
                // BindTreeView is queued at Normal priority before the selection thread is
                // started. The selection is also invoked at Normal priority, and equal-priority
                // dispatcher items run in order, so the tree is populated before
                // SelectTreeviewItem searches it.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ParameterizedThreadStart(BindTreeView), e.Result);
                if (!string.IsNullOrEmpty(strSelectionPath))
                {
                    CallSelectTreeNodeThread(strSelectionPath);
                }
                // From here on, ExpandTreeViewItem loads folder contents synchronously. The queued
                // selection therefore sees each expanded node's children at once.
                IsLoaderAnimationOn = false;
                txtPath.Focus();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Binds the generated treeview with the actual treeview-UI
        /// </summary>
        /// <param name="obj">list of treeview</param>
        void BindTreeView(object obj)
        {
            try
            {
                if (obj != null)
                {
                    foreach (structTreeViewItem item in obj as List<structTreeViewItem>)
                    {
                        FileBrowserTreeViewItem fileBrowserTreeViewItem = new FileBrowserTreeViewItem();
                        fileBrowserTreeViewItem.Header = item.Header;
                        fileBrowserTreeViewItem.Tag = item.Tag;
                        fileBrowserTreeViewItem.MappedPath = item.MappedPath;

                        if (item.ItemStyle != null)
                        {
                            fileBrowserTreeViewItem.Style = item.ItemStyle;
                            fileBrowserTreeViewItem.ItemContainerStyle = item.ItemStyle;
                        }

                        if (item.Items.Count > 0)
                        {
                            foreach (var subItem in item.Items)
                            {
                                FileBrowserTreeViewItem fileBrowserTreeViewItemLevel2 = new FileBrowserTreeViewItem();
                                fileBrowserTreeViewItemLevel2.Header = subItem.Header;
                                fileBrowserTreeViewItemLevel2.Tag = subItem.Tag;
                                fileBrowserTreeViewItemLevel2.IsLibrary = subItem.IsLibrary;
                                fileBrowserTreeViewItemLevel2.MappedPath = subItem.MappedPath;
                                fileBrowserTreeViewItemLevel2.IsFile = subItem.IsFile;
                                // LoadDirectoriesForTreeViewList sets AttachSubItemHandlers on
                                // folder records. Library children and file records leave it
                                // false, so they get no focus handlers of their own.
                                if (subItem.AttachSubItemHandlers)
                                {
                                    fileBrowserTreeViewItemLevel2.GotFocus += new RoutedEventHandler(FileBrowserTreeViewItem_GotFocus);
                                    fileBrowserTreeViewItemLevel2.LostFocus += new RoutedEventHandler(FileBrowserTreeViewItem_LostFocus);
                                }

                                fileBrowserTreeViewItem.Items.Add(fileBrowserTreeViewItemLevel2);
                            }
                        }

                        // Set only on the Libraries, Desktop and drive records. Expanded,
                        // Collapsed, MouseUp, GotFocus and LostFocus are bubbling routed events,
                        // so these handlers on a top-level node also fire for every descendant;
                        // the handlers use e.Source to find the node that actually raised the
                        // event.
                        if (item.AttachHandlers)
                        {
                            fileBrowserTreeViewItem.Expanded += new RoutedEventHandler(FileBrowserTreeViewItem_Expanded);
                            fileBrowserTreeViewItem.Collapsed += new RoutedEventHandler(fileBrowserTreeViewItem_Collapsed);
                            fileBrowserTreeViewItem.Unloaded += new RoutedEventHandler(FileBrowserTreeViewItem_Unloaded);
                            fileBrowserTreeViewItem.GotFocus += new RoutedEventHandler(FileBrowserTreeViewItem_GotFocus);
                            fileBrowserTreeViewItem.LostFocus += new RoutedEventHandler(FileBrowserTreeViewItem_LostFocus);
                            fileBrowserTreeViewItem.MouseUp += new MouseButtonEventHandler(FileBrowserTreeViewItem_MouseUp);
                        }
                        tvwDirectory.Items.Add(fileBrowserTreeViewItem);
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It blocks until the STA builder thread has finished, then
        /// waits a further fixed two seconds before RunWorkerCompleted is raised. An exception
        /// leaves e.Result unset, which binds nothing.
        /// </summary>
        private void BackgroundWorkerInstance_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                //Get tree view details
                CallGetDetailsForTreeViewThread(strInitialPath);
                e.Result = lstTreeViewItems;
                System.Threading.Thread.Sleep(2000);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        #region All Events
        /// <summary>
        /// When the printer settings flag is off and this control is visible, focus goes to OK. The
        /// flag and the event both live in Common.
        /// </summary>
        void Common_HandleOkOnError(object sender)
        {
            try
            {
                if (!BelreRio.CommonControls.Common.IsPrinterSettingVisible && this.Visibility == System.Windows.Visibility.Visible)
                {
                    this.btnOK.Focus();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

        }

        #region ScrollViewer_Events
        private void scvTvwDirectory_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The reset is queued at Background priority. The MouseUp that bubbles from the
                // released tree item therefore still finds hasFileBrowserTreeViewScrolled set and
                // ignores a release that ended a drag.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.ThreadStart(UpdateTouchScrollStatus));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void scvTvwDirectory_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.ThreadStart(UpdateTouchScrollStatus));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        void UpdateTouchScrollStatus()
        {
            IsMouseDown = false;
            BelreRio.CommonControls.Common.hasFileBrowserTreeViewScrolled = false;
        }

        /// <summary>
        /// A tunnelling preview event, so it records the starting point for presses on any tree
        /// item inside the scroll viewer.
        /// </summary>
        private void scvTvwDirectory_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                IsMouseDown = true;
                previousX = Mouse.GetPosition(scvTvwDirectory).X;
                previousY = Mouse.GetPosition(scvTvwDirectory).Y;
                offsetTop = 0;
                offsetLeft = 0;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Any movement while the button is down marks the gesture as a scroll, which makes
        /// FileBrowserTreeViewItem_MouseUp ignore the release. Scrolling follows the pointer in
        /// steps of more than 5 pixels.
        /// </summary>
        private void scvTvwDirectory_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (IsMouseDown)
                {
                    BelreRio.CommonControls.Common.hasFileBrowserTreeViewScrolled = true;

                    currentX = Mouse.GetPosition(scvTvwDirectory).X;
                    currentY = Mouse.GetPosition(scvTvwDirectory).Y;
                    offsetLeft = previousX - currentX;
                    offsetTop = previousY - currentY;

                    // Example: previousY 100, currentY 92 gives offsetTop 8, so the view scrolls 8
                    // pixels down and previousY becomes 92. A 3-pixel move leaves previousY
                    // unchanged, so small moves add up until they pass the threshold.
                    if (Math.Abs(previousY - currentY) > 5)
                    {
                        scvTvwDirectory.ScrollToVerticalOffset(scvTvwDirectory.VerticalOffset + offsetTop);
                        previousY = currentY;
                    }
                    if (Math.Abs(previousX - currentX) > 5)
                    {
                        scvTvwDirectory.ScrollToHorizontalOffset(scvTvwDirectory.HorizontalOffset + offsetLeft);
                        previousX = currentX;
                    }

                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion
        /// <summary>
        /// When OK loses keyboard focus, focus returns to the directory tree.
        /// </summary>
        private void btnOK_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            tvwDirectory.Focus();
        }
        #region tbxFileLocation_Events

        /// <summary>
        /// We are either showing the textbox the breadcrumb
        /// </summary>
        /// <param name="showCurrentPath"></param>
        void ShowCurrentPath(bool showCurrentPath)
        {
            try
            {
                // True restores the breadcrumb and empties the text box. False hides the
                // breadcrumb and puts a folder path into the text box for editing.
                if (showCurrentPath)
                {
                    if (spnlTreeViewHorizontal != null)
                        spnlTreeViewHorizontal.Visibility = Visibility.Visible;
                    if (tbxFileLocation != null)
                    {
                        tbxFileLocation.Text = string.Empty;
                    }
                }
                else
                {
                    if (spnlTreeViewHorizontal != null)
                        spnlTreeViewHorizontal.Visibility = Visibility.Collapsed;
                    if (tbxFileLocation != null)
                    {
                        // An extension means a file node is selected, for example mapped path
                        // C:\Cal\work.ics. The text box then shows the parent folder's mapped
                        // path, C:\Cal, instead of the file.
                        if (System.IO.Path.HasExtension(CurrentMappedPath))
                        {
                            if (tvwDirectory.SelectedItem != null)
                            {
                                tbxFileLocation.Text = ((tvwDirectory.SelectedItem as FileBrowserTreeViewItem).Parent as FileBrowserTreeViewItem).MappedPath;
                            }
                        }
                        else
                        {
                            tbxFileLocation.Text = CurrentMappedPath;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Enter looks up the typed mapped path in the tree through the same asynchronous selection
        /// used after loading. Blank text only moves focus.
        /// </summary>
        private void tbxFileLocation_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Enter)
                {
                    //Perform search
                    if ((tbxFileLocation != null) && (tbxFileLocation.Text.Length > 0))
                    {
                        CallSelectTreeNodeThread(tbxFileLocation.Text);
                    }
                    // Moving focus to the breadcrumb makes the text box lose focus, and its
                    // LostFocus handler brings the breadcrumb back.
                    tvwCurrenPath.Focus();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Sets the Current Directory to the Breadcrumb
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxFileLocation_LostFocus(object sender, RoutedEventArgs e)
        {
            //We need to clear the tbxFileLocation and set the current directory.
            ShowCurrentPath(true);
        }

        /// <summary>
        /// We got focus within the File.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxFileLocation_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                //@This Method Checks if an Item Is Selected.  If it's selected It Closes the 
                //  item-popup that is open for the selected item.
                CloseSelectedItemPopup();
                //We need to hide the breadcrumb.
                ShowCurrentPath(false);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        #region Load FileBrowser

        /// <summary>
        ///This method is called when the file browser control is loading.
        ///Here,the Control determines where to show the FileBrowser
        /// </summary>
        /// <param name="path"></param>
        public void LoadFileBrowser(string path)
        {
            // Expects Loaded to have run, because the worker is created there. Before that, the
            // null worker throws and the exception is only logged.
            try
            {
                // Clearing first raises TextChanged, which disables OK until the new name is
                // written below.
                txtPath.Text = string.Empty;

                strInitialPath = path;
                DirectoryInfo directoryInfoBrowserLocation = new DirectoryInfo(path);
                // The folder part of the given path becomes the mapped path. For example,
                // C:\Cal\work.ics gives C:\Cal.
                string sbtxtPath = Path.GetDirectoryName(path);
                string actFileName = string.Empty;
                CurrentMappedPath = sbtxtPath;
                // Common.FilePath holds the disk path that the last OK stored. Its folder is made
                // sure to exist, so that a saved location that has since been deleted can be
                // recreated before the tree is built.
                string directoryPathForDefalutFileLocation = Path.GetDirectoryName(BelreRio.CommonControls.Common.FilePath);
                if (!string.IsNullOrEmpty(directoryPathForDefalutFileLocation))
                {
                    //If the directory path is a library (not having a permanent physical location) then find its default save location
                    if (Path.HasExtension(directoryPathForDefalutFileLocation))
                    {
                        // A folder path ending in .library-ms names a library file rather than a
                        // real directory, so it is replaced by the library's default save folder
                        // before the existence check.
                        if (Path.GetExtension(directoryPathForDefalutFileLocation).Trim().ToLowerInvariant() == ".library-ms")
                        {
                            directoryPathForDefalutFileLocation = GetDefaultSaveLocationFromLibrary(directoryPathForDefalutFileLocation);
                        }
                    }
                    //We created at the directory in case it is missing.
                    if (!Directory.Exists(directoryPathForDefalutFileLocation))
                    {
                        try
                        {
                            // Failure to create the folder is ignored; loading continues with the
                            // tree as it is on disk.
                            Directory.CreateDirectory(directoryPathForDefalutFileLocation);
                        }
                        catch (Exception)
                        {
                        }
                    }

                }
                // Writing the name raises TextChanged, which strips invalid characters and enables
                // OK only for a non-blank .ics name.
                actFileName = System.IO.Path.GetFileName(path);
                txtPath.Text = actFileName;
                EnableDisableDoneButton();

                // Looked up here on the UI thread and before RunWorkerAsync, because
                // GetDetailsForTreeView reads this field from its own thread.
                treeViewItemStyleVertical = this.FindResource("TreeViewItemStyleVertical") as Style;
                //Start Loader
                IsLoaderAnimationOn = true;
                // Queued at Send, the highest dispatcher priority, so it runs ahead of other
                // pending UI work.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new System.Threading.ThreadStart(Loader.showpreloaderevent));
                // Both trees are emptied because BindTreeView and the breadcrumb code only add
                // items. If the worker is still busy from an earlier call, no new build starts and
                // the running job's result is the one that gets bound.
                tvwDirectory.Items.Clear();
                tvwCurrenPath.Items.Clear();
                //Attach Events and bind the tree view in the background worker events
                if (!BackgroundWorkerInstance.IsBusy)
                    BackgroundWorkerInstance.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// The calling BackgroundWorker thread is blocked until the builder thread ends, so DoWork
        /// returns only once lstTreeViewItems is complete. strSelectionPath is written afterwards
        /// and read by RunWorkerCompleted.
        /// </summary>
        void CallGetDetailsForTreeViewThread(string path)
        {
            try
            {
                System.Threading.Thread getTreeViewdetailsThread = new System.Threading.Thread(new System.Threading.ThreadStart(GetDetailsForTreeView));
                // WPF elements need an STA thread, and the BackgroundWorker
                // thread is not STA, so the tree data is gathered on a thread of its own.
                getTreeViewdetailsThread.SetApartmentState(System.Threading.ApartmentState.STA);
                getTreeViewdetailsThread.Start();
                // Polls every 100 ms rather than joining the thread. Either way, the worker thread
                // stays occupied until the tree data exists.
                while (getTreeViewdetailsThread.IsAlive)
                {
                    System.Threading.Thread.Sleep(100);
                }
                //Resume with treeview item selection thread as per the condition
                strSelectionPath = path;

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Returns immediately. The helper thread only marshals SelectTreeviewItem onto the UI
        /// thread, so the selection happens after dispatcher work already queued at Normal priority
        /// or higher.
        /// </summary>
        void CallSelectTreeNodeThread(string path)
        {
            try
            {
                System.Threading.Thread selectTreeNodeThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(CallSelectTreeNodeDespatcher));
                selectTreeNodeThread.SetApartmentState(System.Threading.ApartmentState.STA);
                selectTreeNodeThread.Start(path);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Call the SelectTreeItem on UI thread
        /// </summary>
        /// <param name="path"></param>
        void CallSelectTreeNodeDespatcher(object path)
        {
            try
            {
                // Invoke blocks the helper thread until SelectTreeviewItem has finished on the UI
                // thread. The path object is passed to a delegate taking a string, so it must be a
                // string.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new FileBrowser.SelectTreeViewItem(SelectTreeviewItem), path);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Gets the parent directory path of the given path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        string GetParentDirectoryPath(string path)
        {
            // Example: C:\Cal\work.ics gives C:\Cal. A root has no parent, so the result is empty.
            // Directory.GetParent resolves relative mapped paths such as Libraries\Documents
            // against the process's current directory. Any path error is logged and gives an empty
            // string.
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    //Get current directory parent path
                    DirectoryInfo directoryCurrent = Directory.GetParent(path);
                    if (directoryCurrent != null)
                        return directoryCurrent.ToString();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return string.Empty;
        }
        #endregion

        #region TextBox Events
        private void txtPath_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (txtPath.Text.Length > 0)
                {
                    // If characters were removed, the assignment raises TextChanged again. The
                    // nested pass finds nothing left to remove, and setting the same text raises
                    // no further event, so the recursion stops after one level.
                    txtPath.Text = RemoveUnwantedChracters(txtPath.Text);
                }
                EnableDisableDoneButton();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// We need to make sure none of the invalid file name chracters are getting into the file name
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPath_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // With a US keyboard layout these are the keys that type ? " < > | : * and plain /
                // and \. Modifiers must equal Shift exactly; pasted text is cleaned later by
                // RemoveUnwantedChracters.
                if (((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.Oem2)) ||
                    ((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.Oem7)) ||
                    ((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.OemComma)) ||
                    ((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.OemPeriod)) ||
                    ((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.Oem5)) ||
                    ((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.Oem1)) ||
                    ((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.D8)) ||
                    (e.Key == Key.Oem2) ||
                    (e.Key == Key.Oem5)
                   )
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// returns the given string by removing all the invalid chracters from the string
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        string RemoveUnwantedChracters(string FileName)
        {
            // Removes \ / : * ? " < > | from anywhere in the text. For example, a:b?.ics becomes
            // ab.ics. Empty input returns empty.
            StringBuilder sbReturnName = new StringBuilder();
            try
            {
                sbReturnName.Append(FileName);
                if (sbReturnName.Length > 0)
                {
                    sbReturnName = sbReturnName.Replace(@"\", "");
                    sbReturnName = sbReturnName.Replace(@"/", "");
                    sbReturnName = sbReturnName.Replace(@":", "");
                    sbReturnName = sbReturnName.Replace(@"*", "");
                    sbReturnName = sbReturnName.Replace(@"?", "");
                    sbReturnName = sbReturnName.Replace(@"""", "");
                    sbReturnName = sbReturnName.Replace(@"<", "");
                    sbReturnName = sbReturnName.Replace(@">", "");
                    sbReturnName = sbReturnName.Replace(@"|", "");
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return sbReturnName.ToString();
        }

        /// <summary>
        /// This method enables/disables the Ok button based on the file path length
        /// </summary>
        void EnableDisableDoneButton()
        {
            try
            {
                // OK is enabled only for a non-blank name with an .ics extension in any letter
                // case. For example, Work.ICS enables it, while .ics (empty name part) or
                // work.ics.txt does not.
                if ((System.IO.Path.GetFileNameWithoutExtension(txtPath.Text)).Trim().Length > 0 &&
                    (System.IO.Path.GetExtension(txtPath.Text).Trim()).ToLowerInvariant() == (".ics").ToLowerInvariant())
                {
                    btnOK.IsEnabled = true;
                }
                else
                {
                    btnOK.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        #region Button Events
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string directorypath = string.Empty;
                string actuialDirectorypath = string.Empty;
                bool isCreated = true;
                //Check if some item is checked and popped is opened.Close it
                CloseSelectedItemPopup();
                // Building the path, creating the file and storing Common.FilePath all happen only
                // while something is subscribed to OnCloseFileBrowser.
                if (OnCloseFileBrowser != null)
                {
                    FileBrowserTreeViewItem selectedTreeViewItem = tvwDirectory.SelectedItem as FileBrowserTreeViewItem;
                    // The tree keeps its own focus, so a folder still being named is made here.
                    if (selectedTreeViewItem != null && selectedTreeViewItem.IsNewlyAddedNode)
                    {
                        CreateNewFolderForSelectedNode(selectedTreeViewItem);
                    }

                    // The disk path is built from the selected node. A library uses its default
                    // save folder, a file uses its parent's folder, and any other node uses its
                    // own Tag. Example: Tag C:\Cal with a name of " work .ics" gives
                    // C:\Cal\work.ics, because name and extension are trimmed separately.
                    if (selectedTreeViewItem != null)
                    {
                        if (selectedTreeViewItem.IsLibrary)
                        {
                            directorypath = GetDefaultSaveLocationFromLibrary(selectedTreeViewItem.Tag.ToString());
                            //If the directory path is a library (not having a permanent physical location) then find its default save location
                            if (string.IsNullOrEmpty(directorypath))
                            {
                                // A library with no resolvable save folder stops OK here; the
                                // dialog stays open with no message.
                                return;
                            }
                            directorypath =
                                directorypath +
                                DirectorySepratorChracter +
                                System.IO.Path.GetFileNameWithoutExtension(txtPath.Text).Trim() +
                                System.IO.Path.GetExtension(txtPath.Text).Trim();
                        }
                        else if (selectedTreeViewItem.IsFile)
                        {
                            FileBrowserTreeViewItem parentTreeViewItem = selectedTreeViewItem.Parent as FileBrowserTreeViewItem;
                            if (parentTreeViewItem != null)
                            {
                                if (parentTreeViewItem.IsLibrary)
                                {
                                    directorypath = GetDefaultSaveLocationFromLibrary(parentTreeViewItem.Tag.ToString());
                                    directorypath =
                                                    directorypath +
                                                    DirectorySepratorChracter +
                                                    System.IO.Path.GetFileNameWithoutExtension(txtPath.Text).Trim() +
                                                    System.IO.Path.GetExtension(txtPath.Text).Trim();
                                }
                                else
                                {
                                    directorypath =
                                                parentTreeViewItem.Tag.ToString() +
                                                DirectorySepratorChracter +
                                                System.IO.Path.GetFileNameWithoutExtension(txtPath.Text).Trim() +
                                                System.IO.Path.GetExtension(txtPath.Text).Trim();
                                }

                            }
                        }
                        else
                        {
                            directorypath =
                                selectedTreeViewItem.Tag.ToString() +
                                DirectorySepratorChracter +
                                System.IO.Path.GetFileNameWithoutExtension(txtPath.Text).Trim() +
                                System.IO.Path.GetExtension(txtPath.Text).Trim();
                        }
                    }

                    //Create the ics file as user might have entered a new name for the file which do not exists.
                    CreatedFilePath = string.Empty;
                    // An existing file is reused as it stands. Only a missing one is created with
                    // the empty calendar content, and only then is its path kept in
                    // CreatedFilePath.
                    if (!File.Exists(directorypath))
                    {
                        isCreated = CreateFile(directorypath);
                        CreatedFilePath = directorypath;
                    }

                    // The dialog closes only when the file exists or was just created. On access
                    // or length errors it stays open after the message; on any other error (such as
                    // no folder picked) it stays open and the error is logged.
                    if (isCreated)
                    {
                        // The path reported to subscribers is the mapped path, not the disk path.
                        // With a file selected, CurrentMappedPath has an extension, so the parent
                        // node's MappedPath is used. Example: library Libraries\Documents with
                        // name work.ics reports Libraries\Documents\work.ics.
                        if (Path.HasExtension(CurrentMappedPath))
                        {
                            actuialDirectorypath =
                                ((selectedTreeViewItem.Parent as FileBrowserTreeViewItem).MappedPath) +
                                DirectorySepratorChracter +
                                System.IO.Path.GetFileNameWithoutExtension(txtPath.Text).Trim() +
                                System.IO.Path.GetExtension(txtPath.Text).Trim();
                        }
                        else
                        {
                            actuialDirectorypath = CurrentMappedPath +
                                DirectorySepratorChracter +
                                System.IO.Path.GetFileNameWithoutExtension(txtPath.Text).Trim() +
                                System.IO.Path.GetExtension(txtPath.Text).Trim();
                        }

                        // The disk path is kept in Common.FilePath, and the next LoadFileBrowser
                        // makes sure its folder exists.
                        BelreRio.CommonControls.Common.FilePath = directorypath;
                        OnCloseFileBrowser(actuialDirectorypath);
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This method creates a new file based on the file path string given
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        bool CreateFile(string strFilePath)
        {
            // Returns false only for access or path-length errors, which are shown to the user.
            // Other errors return whether the file exists anyway.
            bool isCreated = true;
            try
            {
                // CreateNew refuses to overwrite. If the file appears between the caller's
                // existence check and this call, the resulting error lands in the last catch,
                // where File.Exists still reports success.
                FileStream fileStreamNewFile = new FileStream(strFilePath, FileMode.CreateNew, FileAccess.Write);
                StreamWriter streamWriterTextOut = new StreamWriter(fileStreamNewFile);
                streamWriterTextOut.Write(GetApplicationCalendarBasicFormat());
                streamWriterTextOut.Close();
                fileStreamNewFile.Close();
                streamWriterTextOut.Dispose();
                fileStreamNewFile.Dispose();
            }
            catch (UnauthorizedAccessException ex)
            {
                BelreRio.CommonControls.Common.HandleError(ex, string.Empty, this, true, false, false);
                isCreated = false;
            }
            catch (PathTooLongException)
            {
                Exception ex1 = new Exception(this.FindResource("FB_FileLong").ToString());
                BelreRio.CommonControls.Common.HandleError(ex1, string.Empty, this, true, false, false);
                isCreated = false;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                // Covers failures such as an empty path when no folder is selected: nothing exists
                // there, so the caller keeps the dialog open.
                isCreated = File.Exists(strFilePath);
            }
            return isCreated;
        }
        /// <summary>
        /// Produces an empty iCalendar object: the VCALENDAR wrapper with VERSION, a PRODID
        /// carrying the application's assembly version, and METHOD:PUBLISH, with no events. Lines
        /// end with Environment.NewLine, and no line break follows the END line.
        /// </summary>
        string GetApplicationCalendarBasicFormat()
        {
            StringBuilder ics = new StringBuilder();
            ics.Append("BEGIN:VCALENDAR");
            ics.Append(Environment.NewLine);
            ics.Append("VERSION:2.0");
            ics.Append(Environment.NewLine);
            ics.Append("PRODID: -//Microsoft Corporation//IXDAVIA Calendar " + BelreRio.DAL.Common.CommonDataFunctions.ApplicationAssemblyVersion + "//EN");
            ics.Append(Environment.NewLine);
            ics.Append("METHOD:PUBLISH");
            ics.Append(Environment.NewLine);
            ics.Append("END:VCALENDAR");
            return ics.ToString();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Check if some item is checked and popped is opened.Close it
                CloseSelectedItemPopup();
                // The empty string is how subscribers tell Cancel apart from OK.
                if (OnCloseFileBrowser != null)
                {
                    OnCloseFileBrowser(string.Empty);
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

        }

        #endregion

        /// <summary>
        /// Closes the Selected TeeViewItems pop-up
        /// </summary>
        void CloseSelectedItemPopup()
        {
            try
            {
                // Acts on the breadcrumb tree's selection, not on the directory tree's. It only
                // closes a popup that the selected breadcrumb item already has.
                if ((tvwCurrenPath.SelectedItem != null) &&
                    ((tvwCurrenPath.SelectedItem as FileBrowserTreeViewItem).TreeViewItemPopup != null))
                {
                    (tvwCurrenPath.SelectedItem as FileBrowserTreeViewItem).TreeViewItemPopup.IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Event that would be called during the selection of treeview item.
        /// This method builds the currentpath treeviewitem based on the selected
        /// becaause the filebrowser control users are clicking on the item in the UI
        /// The Path to selected flow is > A Directory > B Directory > C Directory > currentDirectory
        /// that is the path to be displayed in the current path treeview item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwDirectory_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                if (tvwDirectory.SelectedItem != null)
                {
                    FileBrowserTreeViewItem fileBrowsertreeViewItem = tvwDirectory.SelectedItem as FileBrowserTreeViewItem;
                    // Selecting a file copies its name into txtPath, so OK will reuse that file,
                    // and disables New Folder, since folders are only created under folders.
                    if (fileBrowsertreeViewItem != null && fileBrowsertreeViewItem.IsFile)
                    {
                        btnCreateNewFolder.IsEnabled = false;
                        txtPath.Text = fileBrowsertreeViewItem.Header.ToString();
                    }
                    else
                    {
                        btnCreateNewFolder.IsEnabled = true;
                    }
                    // Updated for every kind of selected node. ShowCurrentPath and btnOK_Click
                    // later test it for an extension to tell a file selection from a folder one.
                    CurrentMappedPath = fileBrowsertreeViewItem.MappedPath;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This remove the unwanted chracters while pressing enter during file/folder name change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwDirectory_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Blocks the same keys as txtPath_KeyDown, so the inline name editor of a new
                // folder node cannot receive path characters. The event bubbles up to the tree
                // from that editor.
                if (e.Key != Key.Return)
                {
                    if (((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.Oem2)) ||
                        ((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.Oem7)) ||
                        ((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.OemComma)) ||
                        ((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.OemPeriod)) ||
                        ((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.Oem5)) ||
                        ((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.Oem1)) ||
                        ((e.KeyboardDevice.Modifiers == ModifierKeys.Shift) && (e.Key == Key.D8)) ||
                        (e.Key == Key.Oem2) ||
                        (e.Key == Key.Oem5)
                       )
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    // Enter on a node still being named selects it and creates the folder right
                    // away, rather than waiting for the node to lose focus.
                    FileBrowserTreeViewItem fileBrowserTreeViewItem = e.Source as FileBrowserTreeViewItem;
                    if (fileBrowserTreeViewItem != null && fileBrowserTreeViewItem.IsNewlyAddedNode)
                    {
                        fileBrowserTreeViewItem.IsSelected = true;
                        CreateNewFolderForSelectedNode(fileBrowserTreeViewItem);
                    }
                }

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Selects the tree item, if found.
        /// </summary>
        /// <param name="dirPath"></param>
        void SelectTreeviewItem(string dirPath)
        {
            try
            {
                // Walks down the tree one segment at a time, comparing each non-empty segment with
                // node headers at the current level, case-sensitively. Example: C:\Cal\work.ics
                // splits into C:, Cal and work.ics; C: is found among the top nodes and Cal among
                // its children.
                string[] selectedPath = dirPath.Split(DirectorySepratorChracter);
                ItemCollection allTreeViewItems = tvwDirectory.Items;
                FileBrowserTreeViewItem previousTreeViewItem = null;
                // Counts matched segments only, so empty segments from doubled or trailing
                // separators are skipped without being counted.
                int cnt = 0;
                foreach (string strtreeViewSelectedPath in selectedPath)
                {
                    if (!string.IsNullOrEmpty(strtreeViewSelectedPath))
                    {
                        IEnumerable<FileBrowserTreeViewItem> foundedTreeViewItem =
                        from FileBrowserTreeViewItem childs in allTreeViewItems
                        where (string)childs.Header == strtreeViewSelectedPath
                        select childs;
                        FileBrowserTreeViewItem item = foundedTreeViewItem.FirstOrDefault<FileBrowserTreeViewItem>();
                        if (item != null)
                        {
                            previousTreeViewItem = item;
                            // Expanding raises Expanded, and once loading has finished
                            // ExpandTreeViewItem reloads the node's children synchronously. The
                            // Items read further down therefore already hold the fresh children. A
                            // node that is already expanded raises nothing and keeps the children
                            // it has.
                            item.IsExpanded = true;
                            // Only when every segment matched is the last node selected and
                            // scrolled into view. For an existing C:\Cal\work.ics, that node is
                            // the file item loaded under Cal.
                            if (cnt == selectedPath.Length - 1)
                            {
                                item.IsSelected = true;
                                item.BringIntoView();
                                tvwCurrenPath.Items.Clear();
                                GenerateCurrentPathTree(previousTreeViewItem);
                            }
                            // The next segment is searched among this node's children.
                            allTreeViewItems = item.Items;
                            cnt++;
                        }
                        else if (System.IO.Path.HasExtension(strtreeViewSelectedPath))
                        {

                            // An unmatched segment with an extension is taken as a new file name.
                            // For example, C:\Cal\new.ics fills txtPath with new.ics and shows the
                            // breadcrumb up to Cal, without touching the disk.
                            txtPath.Text = strtreeViewSelectedPath;
                            if (previousTreeViewItem != null)
                            {
                                tvwCurrenPath.Items.Clear();
                                GenerateCurrentPathTree(previousTreeViewItem);
                            }

                        }
                        else
                        {

                            //This is called when we load the FileBrowser Control from the IXDAVIA application object regardless of the path is a missing path
                            if (dirPath == BelreRio.CommonControls.Common.MappedFilePath)
                            {
                                // A missing segment in Common.MappedFilePath is tolerated
                                // silently, and the breadcrumb shows the deepest node matched. Any
                                // other missing folder shows the FB_FilePathNotExists message. The
                                // walk stops here in both cases.
                                if (previousTreeViewItem != null)
                                {
                                    tvwCurrenPath.Items.Clear();
                                    GenerateCurrentPathTree(previousTreeViewItem);
                                }
                            }
                            else
                            {
                                Exception ex = new Exception(this.FindResource("FB_FilePathNotExists").ToString());
                                BelreRio.CommonControls.Common.HandleError(ex, string.Empty, this, true, false, false);
                            }

                            break;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// A plain value record built on the builder thread and turned into real tree items on the
        /// UI thread by BindTreeView. As a struct it is copied on every pass, which is why callers
        /// write item = LoadDirectoriesForTreeViewList(item) and use the returned copy.
        /// </summary>
        struct structTreeViewItem
        {
            public string Header;
            public string Tag;
            public Style ItemStyle;
            public string MappedPath;
            public string ParentPath;
            public bool IsLibrary;
            /// <summary>
            /// Stays null until a builder allocates it. BindTreeView reads Count on it, so every
            /// record it binds must have a list.
            /// </summary>
            public List<structTreeViewItem> Items;
            public bool AttachHandlers;
            public bool AttachSubItemHandlers;
            public bool IsFile;
        }

        /// <summary>
        /// The signature through which SelectTreeviewItem is invoked on the dispatcher with a
        /// string argument.
        /// </summary>
        delegate void SelectTreeViewItem(string Path);

        /// <summary>
        /// This method Returns  a associated with name of the new folder based on the fileterpath given
        /// </summary>
        /// <param name="FolderPath"></param>
        /// <returns></returns>
        string GetNewFolderNameForTreeNode(string FolderPath)
        {
            // Returns the first free name under FolderPath. An empty FolderPath returns the base
            // name without any check.
            string folderNameForTreeview = "New Folder";
            if (FolderPath.Length > 0)
            {

                int cnt = 1;
                string numberString = string.Empty;
                StringBuilder newFolderPath = new StringBuilder();
                //Get the Concatenated Path
                newFolderPath.Append(FolderPath + DirectorySepratorChracter + folderNameForTreeview);
                //Check if the path already exists in the system. If Poath exists then generate a new Name.
                while (Directory.Exists(newFolderPath.ToString()))
                {
                    if (cnt > 0)
                    {
                        numberString = (cnt - 1).ToString();
                    }
                    // Strips the previous counter and appends the next one. Example: New Folder
                    // exists, so with cnt 1 the result is New Folder1. If that exists too, cnt 2
                    // removes 1 and gives New Folder2. At cnt 11, 10 is removed, giving New
                    // Folder11.
                    folderNameForTreeview = folderNameForTreeview.Replace(numberString, string.Empty) + cnt.ToString();

                    newFolderPath = new StringBuilder();
                    newFolderPath.Append(FolderPath + DirectorySepratorChracter + folderNameForTreeview);
                    cnt++;
                }
            }

            return folderNameForTreeview;
        }

        /// <summary>
        /// A new folder should be added in the selected item of the treeview tvwDirectory
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCreateNewFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Close if any item is selected
                CloseSelectedItemPopup();
                //Create a new folder in the selected node
                if (!IsFolderNameMaxLengthExceeded)
                {
                    // After a failed creation has removed a new node, the flag is set, so this
                    // click only clears it and adds nothing. A tree click also clears it. With an
                    // empty tree, nothing happens.
                    if (tvwDirectory.Items.Count > 0)
                    {//Get the  selected item
                        if (tvwDirectory.SelectedItem != null)
                        {
                            FileBrowserTreeViewItem NewfileBrowserTreeViewItem = new FileBrowserTreeViewItem();
                            FileBrowserTreeViewItem selectedFileBrowserTreeViewItem = tvwDirectory.SelectedItem as FileBrowserTreeViewItem;

                            // For a library, the free name is checked against its default save
                            // folder. When no such folder can be resolved, nothing is added.
                            if (selectedFileBrowserTreeViewItem.IsLibrary)
                            {
                                string path = GetDefaultSaveLocationFromLibrary(selectedFileBrowserTreeViewItem.Tag.ToString());
                                //If the directory path is a library (not having a permanent physical location) then find its default save location 
                                if (string.IsNullOrEmpty(path))
                                {
                                    return;
                                }
                                NewfileBrowserTreeViewItem.Header = GetNewFolderNameForTreeNode(path);
                            }
                            else
                            {
                                NewfileBrowserTreeViewItem.Header = GetNewFolderNameForTreeNode(selectedFileBrowserTreeViewItem.Tag.ToString());
                            }

                            // Expanding first matters: an Expanded handler clears and reloads the
                            // node's children. If that happened after the Add, the reload would
                            // wipe out the new node.
                            selectedFileBrowserTreeViewItem.IsExpanded = true;
                            //Set the Tag field
                            NewfileBrowserTreeViewItem.Tag = selectedFileBrowserTreeViewItem.Tag.ToString() + DirectorySepratorChracter + NewfileBrowserTreeViewItem.Header;
                            // Tag and MappedPath here are provisional: parent + separator +
                            // default name. CreateNewFolderForSelectedNode recomputes both from
                            // the parent and the final header when the name is committed.
                            NewfileBrowserTreeViewItem.MappedPath = selectedFileBrowserTreeViewItem.MappedPath + DirectorySepratorChracter + NewfileBrowserTreeViewItem.Header;
                            NewfileBrowserTreeViewItem.IsNewlyAddedNode = true;
                            //Set the style for item
                            Style style = this.FindResource("TreeViewItemStyleVertical") as Style;
                            if (style != null)
                                NewfileBrowserTreeViewItem.Style = style;
                            //Add new item to the selectedFileBrowserTreeViewItem
                            selectedFileBrowserTreeViewItem.Items.Add(NewfileBrowserTreeViewItem);

                            // Forces layout so the new item's template is applied; only then can
                            // FindName locate its txtEditable box for focusing and selecting the
                            // default name.
                            selectedFileBrowserTreeViewItem.UpdateLayout();
                            TextBox txtboxEditable = NewfileBrowserTreeViewItem.Template.FindName("txtEditable", NewfileBrowserTreeViewItem) as TextBox;
                            if (txtboxEditable != null)
                            {
                                txtboxEditable.Focus();
                                txtboxEditable.SelectAll();

                            }

                            NewfileBrowserTreeViewItem.Focus();
                            NewfileBrowserTreeViewItem.BringIntoView();
                        }
                        else
                        {
                            //No Node Selected
                            Exception ex = new Exception(this.FindResource("FB_SelectNode").ToString());
                            BelreRio.CommonControls.Common.HandleError(ex, string.Empty, this, true, false, false);
                        }
                    }
                }
                IsFolderNameMaxLengthExceeded = false;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This method gets detail for treeview
        /// </summary>
        void GetDetailsForTreeView()
        {
            // Runs on the STA builder thread. It fills lstTreeViewItems with the Libraries node
            // (unless IsHPTSDigitizerInUse is set), then Desktop, then each fixed drive. An
            // exception stops the build, but the records already added are kept.
            try
            {
                FileBrowserTreeViewItem rootTreeViewItem = new FileBrowserTreeViewItem();
                structTreeViewItem item = new structTreeViewItem();
                structTreeViewItem library = new structTreeViewItem();
                Style style = treeViewItemStyleVertical;
                DriveInfo drive;
                string[] allDrives = System.IO.Directory.GetLogicalDrives();
                lstTreeViewItems = new List<structTreeViewItem>();
                if (!BelreRio.CommonControls.Common.IsHPTSDigitizerInUse)
                {
                    library = AddLibraryNode();
                    lstTreeViewItems.Add(library);
                }

                library = AddDesktopNode();
                lstTreeViewItems.Add(library);

                for (int cnt = 0; cnt < allDrives.Length; cnt++)
                {
                    // Example: C:\ has its last backslash at index 2, so Remove(2, 1) gives C:.
                    // That becomes the header and MappedPath, while Tag keeps C:\ for disk access.
                    int inlastindexofslash = allDrives[cnt].LastIndexOf('\\');
                    string driveRemovedBackslash = allDrives[cnt].Remove(inlastindexofslash, allDrives[cnt].Length - inlastindexofslash);
                    item = new structTreeViewItem();
                    if (style != null)
                    {
                        item.ItemStyle = style;
                    }
                    item.Header = driveRemovedBackslash;
                    item.Tag = allDrives[cnt];
                    item.MappedPath = driveRemovedBackslash;
                    drive = new DriveInfo(driveRemovedBackslash);
                    // Only fixed drives are listed, each with its first level of folders and its
                    // .ics and library files. Removable, network and optical drives are skipped.
                    if (drive.DriveType.ToString().ToLowerInvariant() == "fixed")
                    {
                        item = LoadDirectoriesForTreeViewList(item);
                        item = LoadFilesForTreeViewList(item);
                        item.AttachHandlers = true;
                        lstTreeViewItems.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void fileBrowserTreeViewItem_Collapsed(object sender, RoutedEventArgs e)
        {
            FileBrowserTreeViewItem selectedFileBrowserTreeViewItem = e.Source as FileBrowserTreeViewItem;
            try
            {
                if ((selectedFileBrowserTreeViewItem != null) && !(selectedFileBrowserTreeViewItem.IsFile))
                {
                    // Collapsing a folder shows its path in the breadcrumb. The same collapse on a
                    // file item is ignored.
                    GenerateCurrentPathTree(selectedFileBrowserTreeViewItem);
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            // Marked handled so the collapse stops routing at the top-level node's handler.
            e.Handled = true;
        }

        /// <summary>
        /// Adds Library node to the treeview and expands it
        /// </summary>
        structTreeViewItem AddLibraryNode()
        {
            structTreeViewItem item = new structTreeViewItem();
            try
            {
                Style style = treeViewItemStyleVertical;
                if (style != null)
                {
                    item.ItemStyle = style;
                }

                // Each .library-ms file in the Libraries known folder becomes a child, with
                // IsLibrary set and a mapped path such as Libraries\Documents. The libraries'
                // contents are loaded later, when a child expands, by LoadLibraryContent.
                DirectoryInfo directoryInfo = new DirectoryInfo(Microsoft.SDK.Samples.VistaBridge.Library.KnownFolders.KnownFolders.Libraries);
                item.Header = directoryInfo.Name;
                item.Tag = directoryInfo.ToString();
                item.MappedPath = directoryInfo.Name;
                item.Items = new List<structTreeViewItem>();

                foreach (var noOfFiles in directoryInfo.GetFiles())
                {
                    if (System.IO.Path.HasExtension(noOfFiles.ToString()))
                    {
                        if (noOfFiles.Extension.ToLowerInvariant() == (".library-ms").ToLowerInvariant())
                        {
                            structTreeViewItem subItem = new structTreeViewItem();
                            // A file that loads as null is left out. A load that throws ends the
                            // loop and is logged, leaving the children found so far.
                            Windows7.DesktopIntegration.ShellLibrary sLibrary = Windows7.DesktopIntegration.ShellLibrary.Load(noOfFiles.FullName, false);
                            if (sLibrary != null)
                            {
                                subItem.Header = sLibrary.Name;
                                subItem.Tag = sLibrary.FullName;
                                subItem.IsLibrary = true;
                                subItem.MappedPath = item.MappedPath + DirectorySepratorChracter + sLibrary.Name;
                                item.Items.Add(subItem);
                            }
                        }
                    }
                }
                item.AttachHandlers = true;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return item;
        }


        structTreeViewItem AddDesktopNode()
        {
            structTreeViewItem item = new structTreeViewItem();
            try
            {
                Style style = treeViewItemStyleVertical;
                if (style != null)
                {
                    item.ItemStyle = style;
                }

                // The Desktop node is listed like a drive: its folders one level deep, plus its
                // .ics and library files, under its own folder name as header and mapped path.
                item.Tag = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                DirectoryInfo directoryInfo = new DirectoryInfo(item.Tag.ToString());
                item.Header = directoryInfo.Name;

                item.MappedPath = directoryInfo.Name;
                item = LoadDirectoriesForTreeViewList(item);
                item = LoadFilesForTreeViewList(item);
                item.AttachHandlers = true;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return item;
        }


        private void FileBrowserTreeViewItem_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A release that ends a drag-scroll does not change the selection.
                if (BelreRio.CommonControls.Common.hasFileBrowserTreeViewScrolled)
                {
                    return;
                }
                FileBrowserTreeViewItem selectedFileBrowserTreeViewItem = e.Source as FileBrowserTreeViewItem;
                if (selectedFileBrowserTreeViewItem != null)
                {
                    // Any real click on a tree item clears the flag left by a failed folder
                    // creation, so the next New Folder click works again.
                    IsFolderNameMaxLengthExceeded = false;
                    //Set the focus and expand the selected File Browser Tree view item
                    selectedFileBrowserTreeViewItem.IsSelected = true;
                    GenerateCurrentPathTree(selectedFileBrowserTreeViewItem);
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        private void FileBrowserTreeViewItem_LostFocus(object sender, RoutedEventArgs e)
        {
            //We need to create a new folder only at the physical location and not at the library (as library contains items of the originsl phisycal loccation
            try
            {
                FileBrowserTreeViewItem NewFileBrowserTreeViewItem = e.Source as FileBrowserTreeViewItem;
                // Commits a pending new folder as soon as focus leaves it. On success
                // CreateNewFolderForSelectedNode clears IsNewlyAddedNode, so later focus changes
                // do not create it again.
                if (NewFileBrowserTreeViewItem != null && NewFileBrowserTreeViewItem.IsNewlyAddedNode)
                {
                    CreateNewFolderForSelectedNode(NewFileBrowserTreeViewItem);
                    NewFileBrowserTreeViewItem.IsSelected = true;
                }
                // The same handler sits on the node's ancestors too. Marking the event handled
                // keeps those ancestor handlers from creating or reporting the same folder a
                // second time as it bubbles.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Based on the newFileBrowserTreeViewItem few properties are set while creating a new folder in selected treeview item
        /// </summary>
        /// <param name="newFileBrowserTreeViewItem"></param>
        void CreateNewFolderForSelectedNode(FileBrowserTreeViewItem newFileBrowserTreeViewItem)
        {
            try
            {
                // Expects the node's Parent to be a FileBrowserTreeViewItem. Under a library, the
                // folder goes into the library's default save folder.
                if ((newFileBrowserTreeViewItem.Parent as FileBrowserTreeViewItem).IsLibrary)
                {
                    Windows7.DesktopIntegration.ShellLibrary sLibrary = Windows7.DesktopIntegration.ShellLibrary.Load((newFileBrowserTreeViewItem.Parent as FileBrowserTreeViewItem).Tag.ToString(), false);
                    if (sLibrary != null)
                    {
                        newFileBrowserTreeViewItem.Tag = sLibrary.DefaultSaveFolder;
                    }
                }
                else
                {
                    // The Tag still holds parent + separator + header, so GetParent recovers the
                    // parent folder. Example: C:\Cal\New Folder gives C:\Cal.
                    newFileBrowserTreeViewItem.Tag = Directory.GetParent(newFileBrowserTreeViewItem.Tag.ToString());
                }
                // A header cleared by the user falls back to a fresh free New Folder name.
                if (newFileBrowserTreeViewItem.Header.ToString() == string.Empty)
                {
                    newFileBrowserTreeViewItem.Header = GetNewFolderNameForTreeNode(newFileBrowserTreeViewItem.Tag.ToString());
                }
                newFileBrowserTreeViewItem.Tag = newFileBrowserTreeViewItem.Tag.ToString() + DirectorySepratorChracter + newFileBrowserTreeViewItem.Header.ToString();
                newFileBrowserTreeViewItem.MappedPath = (newFileBrowserTreeViewItem.Parent as FileBrowserTreeViewItem).MappedPath + DirectorySepratorChracter + newFileBrowserTreeViewItem.Header;
                //If directory already exists,give the error message
                if (Directory.Exists(newFileBrowserTreeViewItem.Tag.ToString()))
                {
                    // The Tag now holds the full path again, so a later retry works the same way.
                    // The node stays marked new and regains focus for renaming.
                    Exception ex = new Exception(this.FindResource("FB_FolderExists").ToString());
                    BelreRio.CommonControls.Common.HandleError(ex, string.Empty, this, true, false, false);
                    newFileBrowserTreeViewItem.Focus();
                }
                else
                {
                    //Created the new folder if it is not there
                    Directory.CreateDirectory(newFileBrowserTreeViewItem.Tag.ToString());
                    newFileBrowserTreeViewItem.IsNewlyAddedNode = false;
                    GenerateCurrentPathTree(newFileBrowserTreeViewItem);
                }

            }
            catch (UnauthorizedAccessException ex)
            {
                // Access and path-length failures remove the node and set
                // IsFolderNameMaxLengthExceeded through RemoveNewlyAddedNode. Other failures are
                // only logged and leave the node in place.
                BelreRio.CommonControls.Common.HandleError(ex, string.Empty, this, true, false, false);
                RemoveNewlyAddedNode(newFileBrowserTreeViewItem);
            }
            catch (PathTooLongException)
            {
                Exception ex1 = new Exception(this.FindResource("FB_FileLong").ToString());
                BelreRio.CommonControls.Common.HandleError(ex1, string.Empty, this, true, false, false);
                RemoveNewlyAddedNode(newFileBrowserTreeViewItem);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Removes the newfilebrowsertreeviewitem from the parent
        /// </summary>
        /// <param name="newFileBrowserTreeViewItem"></param>
        void RemoveNewlyAddedNode(FileBrowserTreeViewItem newFileBrowserTreeViewItem)
        {
            try
            {
                FileBrowserTreeViewItem parentFileBrowserTreeViewItem = newFileBrowserTreeViewItem.Parent as FileBrowserTreeViewItem;
                if (parentFileBrowserTreeViewItem != null)
                {
                    parentFileBrowserTreeViewItem.Items.Remove(newFileBrowserTreeViewItem);
                    parentFileBrowserTreeViewItem.IsSelected = true;
                    // Makes the next New Folder click a no-op that only clears this flag.
                    IsFolderNameMaxLengthExceeded = true;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void FileBrowserTreeViewItem_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void FileBrowserTreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Every expansion reloads the folder from disk, selects it and rebuilds the
                // breadcrumb. Selecting raises SelectedItemChanged, which updates
                // CurrentMappedPath. Files are never expanded this way.
                FileBrowserTreeViewItem selectedFileBrowserTreeViewItem = e.Source as FileBrowserTreeViewItem;
                if ((selectedFileBrowserTreeViewItem != null) && !(selectedFileBrowserTreeViewItem.IsFile))
                {
                    ExpandTreeViewItem(selectedFileBrowserTreeViewItem);
                    //Set the focus and expand the selected File Browser Tree view item
                    selectedFileBrowserTreeViewItem.IsSelected = true;
                    GenerateCurrentPathTree(selectedFileBrowserTreeViewItem);
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            // Marked handled so the expansion stops routing at the top-level node's handler.
            e.Handled = true;
        }

        void GenerateCurrentPathTree(FileBrowserTreeViewItem selectedFileBrowserTreeViewItem)
        {
            try
            {
                List<FileBrowserTreeViewItem> SelectedNodePathList = new List<FileBrowserTreeViewItem>();

                // Climbs Parent links from the node to the top level. A top-level node's Parent is
                // the TreeView, so the cast gives null and the loop ends. Files are skipped.
                // Example: Cal under C: collects Cal then C:.
                while (selectedFileBrowserTreeViewItem != null)
                {
                    if (!selectedFileBrowserTreeViewItem.IsFile)
                    {
                        //Get the clone of the current tree view item
                        SelectedNodePathList.Add(selectedFileBrowserTreeViewItem.Clone() as FileBrowserTreeViewItem);
                    }
                    // Clones are collected because a WPF element can have only one logical parent;
                    // these copies go into the breadcrumb tree while the originals stay in
                    // tvwDirectory.
                    selectedFileBrowserTreeViewItem = selectedFileBrowserTreeViewItem.Parent as FileBrowserTreeViewItem;
                }

                AddSelectedNodeToCurrentPath(SelectedNodePathList);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        FileBrowserTreeViewItem LoadLibraryContent(FileBrowserTreeViewItem selectedFileBrowserTreeViewItem)
        {
            try
            {
                FileInfo file = new FileInfo(selectedFileBrowserTreeViewItem.Tag.ToString());
                Windows7.DesktopIntegration.ShellLibrary sLibrary = Windows7.DesktopIntegration.ShellLibrary.Load(file.FullName, false);
                System.Collections.Generic.IList<string> libraryFolderPaths = sLibrary.GetFolders();
                string libraryTag = selectedFileBrowserTreeViewItem.Tag.ToString();

                string mappedPath = selectedFileBrowserTreeViewItem.MappedPath;
                // A library has no folder of its own. The Tag is pointed at each member folder in
                // turn, so the loaders, which read Tag, merge every folder's subfolders and files
                // under this one node.
                foreach (var subfolderPath in libraryFolderPaths)
                {
                    selectedFileBrowserTreeViewItem.Tag = subfolderPath;
                    selectedFileBrowserTreeViewItem.MappedPath = mappedPath;
                    selectedFileBrowserTreeViewItem = LoadDirectoriesForTreeView(selectedFileBrowserTreeViewItem, true);
                    selectedFileBrowserTreeViewItem = LoadFilesForTreeView(selectedFileBrowserTreeViewItem);
                }
                // Restores the library file path in Tag, so later code can load the library again
                // through it.
                selectedFileBrowserTreeViewItem.Tag = libraryTag;
                selectedFileBrowserTreeViewItem.IsLibrary = true;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return selectedFileBrowserTreeViewItem;
        }

        /// <summary>
        /// This method add all the node to the current path of the user.
        /// </summary>
        /// <param name="strSelectedPath"></param>
        void AddSelectedNodeToCurrentPath(string strSelectedPath)
        {
            // Builds the breadcrumb from a path string. Each segment becomes an item whose Tag is
            // the full path so far. Example: C:\Cal gives C: with Tag C:\ and Cal with Tag
            // C:\Cal\, each with one level of subfolders.
            try
            {
                FileBrowserTreeViewItem item;
                Style style = this.FindResource("TreeViewItemStyleHorizontal") as Style;
                tvwCurrenPath.Items.Clear();
                string[] selectedPath = strSelectedPath.Split(DirectorySepratorChracter);
                StringBuilder itemTag = new StringBuilder();
                itemTag.Append("");
                foreach (string str in selectedPath)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        item = new FileBrowserTreeViewItem();
                        if (style != null)
                        {
                            item.Style = style;
                            item.ItemContainerStyle = style;
                        }
                        item.MouseLeftButtonUp += FileBrowserTreeViewItem_MouseLeftButtonUp;
                        item.Header = str;
                        item.Tag = Path.GetFullPath(itemTag.ToString() + str + DirectorySepratorChracter);
                        item = LoadDirectoriesForTreeView(item, false);
                        tvwCurrenPath.Items.Add(item);
                        itemTag.Append(str + DirectorySepratorChracter);
                    }
                }
                // CurrentPath's setter recomputes CurrentMappedParent, which is then copied into
                // CurrentPathParent. Both paths are therefore set before the parent is copied.
                CurrentMappedPath = strSelectedPath;
                CurrentPath = CurrentMappedPath;
                CurrentPathParent = CurrentMappedParent;
                if (scvCurrentPath != null)
                    scvCurrentPath.ScrollToRightEnd();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }


        /// <summary>
        /// This method add all the node to the current path of the user.
        /// </summary>
        /// <param name="SelectedNodePathList"></param>
        void AddSelectedNodeToCurrentPath(List<FileBrowserTreeViewItem> SelectedNodePathList)
        {
            try
            {
                if (SelectedNodePathList != null && SelectedNodePathList.Count > 0)
                {
                    Style style = this.FindResource("TreeViewItemStyleHorizontal") as Style;
                    Style stylePopup = this.FindResource("TreeViewItemStyleHorizontalPopUp") as Style;

                    tvwCurrenPath.Items.Clear();
                    // The list arrives deepest-first from GenerateCurrentPathTree. Reversing it in
                    // place puts the root on the left.
                    SelectedNodePathList.Reverse();
                    for (int cnt = 0; cnt < SelectedNodePathList.Count; cnt++)
                    {
                        // Cloned once more. An entry that cannot be cloned, or a missing
                        // horizontal style, leaves that segment out of the breadcrumb.
                        FileBrowserTreeViewItem item = SelectedNodePathList[cnt].Clone() as FileBrowserTreeViewItem;

                        //if current node is successful in creating the clone
                        if (style != null && item != null)
                        {
                            item.Style = style;
                            if (stylePopup != null)
                            {
                                item.ItemContainerStyle = stylePopup;
                            }

                            item.MouseLeftButtonUp += FileBrowserTreeViewItem_MouseLeftButtonUp;
                            tvwCurrenPath.Items.Add(item);
                        }
                        // Keeps the deepest segment visible when the breadcrumb is wider than its
                        // area.
                        if (scvCurrentPath != null)
                            scvCurrentPath.ScrollToRightEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void FileBrowserTreeViewItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FileBrowserTreeViewItem selectedFileBrowserTreeViewItem = e.Source as FileBrowserTreeViewItem;
                // Only entries without children trigger navigation. The main tree is then searched
                // for that entry's MappedPath through the same asynchronous selection used for
                // typed paths.
                if (selectedFileBrowserTreeViewItem != null && !selectedFileBrowserTreeViewItem.HasItems && selectedFileBrowserTreeViewItem.Parent != null)
                    CallSelectTreeNodeThread(selectedFileBrowserTreeViewItem.MappedPath);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        void ExpandTreeViewItem(FileBrowserTreeViewItem currentTreeViewItem)
        {
            try
            {
                // Existing children are cleared first, so each expansion shows current disk
                // contents in place of what an earlier load added.
                Style style = this.FindResource("TreeViewItemStyleVertical") as Style;
                //Clears the already existing Node
                currentTreeViewItem.Items.Clear();
                if (style != null)
                {
                    currentTreeViewItem.Style = style;
                    currentTreeViewItem.ItemContainerStyle = style;
                }
                if (currentTreeViewItem.IsLibrary)
                    currentTreeViewItem = LoadLibraryContent(currentTreeViewItem);
                else
                {
                    // During the initial load, the folder's contents are loaded later through the
                    // dispatcher at Send priority, instead of inside the expansion.
                    if (IsLoaderAnimationOn)
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new LoadContent(LoadContentForTreeviewItem), currentTreeViewItem);
                    }
                    else
                    {
                        currentTreeViewItem = LoadDirectoriesForTreeView(currentTreeViewItem, true);
                        currentTreeViewItem = LoadFilesForTreeView(currentTreeViewItem);
                    }
                }
                // Set from the node's MappedPath even when loading was deferred.
                CurrentMappedPath = currentTreeViewItem.MappedPath;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// The signature used to queue LoadContentForTreeviewItem on the dispatcher with the node
        /// as argument.
        /// </summary>
        delegate void LoadContent(FileBrowserTreeViewItem currentTreeViewItem);

        void LoadContentForTreeviewItem(FileBrowserTreeViewItem currentTreeViewItem)
        {
            try
            {
                currentTreeViewItem = LoadDirectoriesForTreeView(currentTreeViewItem, true);
                currentTreeViewItem = LoadFilesForTreeView(currentTreeViewItem);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This method Loads directories for Treeview item based on the treeview item tag
        /// </summary>
        /// <param name="treeViewItem"></param>
        /// <returns></returns>
        FileBrowserTreeViewItem LoadDirectoriesForTreeView(FileBrowserTreeViewItem treeViewItem, bool IsNextLevelDetailsRequired)
        {
            try
            {
                string timeViewTag = treeViewItem.Tag.ToString();
                FileBrowserTreeViewItem directoryTreeViewItem;
                // Lists the subfolders of the folder in Tag. If that listing fails, the node is
                // returned unchanged with no children and the error is logged.
                string[] allDirectories = System.IO.Directory.GetDirectories(timeViewTag);
                if (allDirectories != null && allDirectories.Length > 0)
                {
                    foreach (string subFirectory in allDirectories)
                    {
                        DirectoryInfo directory = new DirectoryInfo(subFirectory);
                        // Hidden and system folders are skipped, here and at the next level.
                        if (directory != null && ((directory.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden && (directory.Attributes & FileAttributes.System) != FileAttributes.System))
                        {
                            directoryTreeViewItem = new FileBrowserTreeViewItem();
                            directoryTreeViewItem.Header = directory.Name;
                            directoryTreeViewItem.Tag = subFirectory;
                            directoryTreeViewItem.MappedPath = treeViewItem.MappedPath + DirectorySepratorChracter + directory.Name;
                            directoryTreeViewItem.ParentPath = new PathEx(subFirectory, directoryTreeViewItem.MappedPath);
                            // Errors while reading a subfolder's own subfolders, such as a denied
                            // folder, are swallowed. The subfolder is still added, just without
                            // children.
                            try
                            {
                                // With IsNextLevelDetailsRequired, each subfolder also gets its
                                // own subfolders as children, so it appears as expandable before
                                // it has been opened. The breadcrumb passes false and skips this
                                // second level.
                                if (IsNextLevelDetailsRequired)
                                {
                                    string[] alllevel2Directories = System.IO.Directory.GetDirectories(directory.ToString());
                                    if (alllevel2Directories != null && alllevel2Directories.Length > 0)
                                    {
                                        foreach (string subsubsubFirectory in alllevel2Directories)
                                        {
                                            DirectoryInfo subDirectory = new DirectoryInfo(subsubsubFirectory);
                                            if (subDirectory != null
                                                && ((subDirectory.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden
                                                    && (subDirectory.Attributes & FileAttributes.System) != FileAttributes.System))
                                            {
                                                FileBrowserTreeViewItem level2ChildDirectoryTreeViewItem = new FileBrowserTreeViewItem();
                                                level2ChildDirectoryTreeViewItem.Header = subDirectory.Name;
                                                level2ChildDirectoryTreeViewItem.Tag = subFirectory;
                                                level2ChildDirectoryTreeViewItem.ParentPath = new PathEx(subFirectory, subFirectory);
                                                level2ChildDirectoryTreeViewItem.MappedPath = directoryTreeViewItem.MappedPath + DirectorySepratorChracter + level2ChildDirectoryTreeViewItem.Header;
                                                level2ChildDirectoryTreeViewItem.GotFocus += new RoutedEventHandler(FileBrowserTreeViewItem_GotFocus);
                                                level2ChildDirectoryTreeViewItem.LostFocus += new RoutedEventHandler(FileBrowserTreeViewItem_LostFocus);
                                                directoryTreeViewItem.Items.Add(level2ChildDirectoryTreeViewItem);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                            directoryTreeViewItem.GotFocus += new RoutedEventHandler(FileBrowserTreeViewItem_GotFocus);
                            directoryTreeViewItem.LostFocus += new RoutedEventHandler(FileBrowserTreeViewItem_LostFocus);
                            treeViewItem.Items.Add(directoryTreeViewItem);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return treeViewItem;
        }

        /// <summary>
        /// This method Loads directories for Treeview item based on the treeview item tag
        /// </summary>
        /// <param name="treeViewItem"></param>
        /// <returns></returns>
        structTreeViewItem LoadDirectoriesForTreeViewList(structTreeViewItem treeViewItem)
        {
            try
            {
                string timeViewTag = treeViewItem.Tag.ToString();
                structTreeViewItem directoryTreeViewItem;
                string[] allDirectories = System.IO.Directory.GetDirectories(timeViewTag);
                if (allDirectories != null && allDirectories.Length > 0)
                {
                    // The list is allocated only when subfolders exist. With none, Items stays
                    // null until LoadFilesForTreeViewList allocates it.
                    treeViewItem.Items = new List<structTreeViewItem>();
                    foreach (string subDirectory in allDirectories)
                    {

                        DirectoryInfo directory = new DirectoryInfo(subDirectory);
                        if (directory != null && ((directory.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden && (directory.Attributes & FileAttributes.System) != FileAttributes.System))
                        {
                            directoryTreeViewItem = new structTreeViewItem();
                            directoryTreeViewItem.Header = directory.Name;
                            directoryTreeViewItem.Tag = subDirectory;
                            directoryTreeViewItem.MappedPath = treeViewItem.MappedPath + DirectorySepratorChracter + directory.Name;
                            directoryTreeViewItem.AttachSubItemHandlers = true;
                            //Do not load the second level detail as it is not at all visible
                            treeViewItem.Items.Add(directoryTreeViewItem);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return treeViewItem;
        }

        private void FileBrowserTreeViewItem_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                FileBrowserTreeViewItem selectedFileBrowserTreeViewItem = sender as FileBrowserTreeViewItem;
                if ((selectedFileBrowserTreeViewItem != null))
                {
                    // Removes the Expanded and focus handlers when a top-level node unloads. The
                    // Collapsed and MouseUp handlers that BindTreeView attached stay attached.
                    selectedFileBrowserTreeViewItem.Expanded -= FileBrowserTreeViewItem_Expanded;
                    selectedFileBrowserTreeViewItem.GotFocus -= FileBrowserTreeViewItem_GotFocus;
                    selectedFileBrowserTreeViewItem.LostFocus -= FileBrowserTreeViewItem_LostFocus;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This method loads files for Treeview item based on the treeview item tag
        /// </summary>
        /// <param name="treeViewItem"></param>
        /// <returns></returns>
        FileBrowserTreeViewItem LoadFilesForTreeView(FileBrowserTreeViewItem treeViewItem)
        {
            try
            {
                string timeViewTag = treeViewItem.Tag.ToString();
                FileBrowserTreeViewItem fileTreeViewItem;
                string[] allFiles = System.IO.Directory.GetFiles(timeViewTag);
                foreach (string file in allFiles)
                {
                    FileInfo fileInfo = new FileInfo(file);
                    if (fileInfo != null && fileInfo.Exists)
                    {
                        // Only .ics and library files are listed, in any letter case, for example
                        // Work.ICS. Everything else in the folder is left out.
                        if (fileInfo.Extension.ToLowerInvariant() == (".ics").ToLowerInvariant() ||
                            fileInfo.Extension.ToLowerInvariant() == (".library-ms").ToLowerInvariant())
                        {
                            fileTreeViewItem = new FileBrowserTreeViewItem();
                            fileTreeViewItem.Tag = file;
                            if (System.IO.Path.GetExtension(file).ToLowerInvariant() == (".library-ms").ToLowerInvariant())
                            {
                                fileTreeViewItem.Header = System.IO.Path.GetFileNameWithoutExtension(fileInfo.Name);
                                fileTreeViewItem.MappedPath = treeViewItem.MappedPath + DirectorySepratorChracter + fileTreeViewItem.Header;
                                fileTreeViewItem.IsLibrary = true;
                                // A library found inside a folder is expanded at once:
                                // LoadLibraryContent loads all of its member folders while the
                                // parent folder is being loaded.
                                fileTreeViewItem = LoadLibraryContent(fileTreeViewItem);

                            }
                            else
                            {
                                fileTreeViewItem.Header = fileInfo.Name;
                                fileTreeViewItem.MappedPath = treeViewItem.MappedPath + DirectorySepratorChracter + fileTreeViewItem.Header;
                                fileTreeViewItem.IsFile = true;
                            }
                            treeViewItem.Items.Add(fileTreeViewItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return treeViewItem;
        }

        /// <summary>
        /// This method loads files for Treeview item based on the treeview item tag
        /// </summary>
        /// <param name="treeViewItem"></param>
        /// <returns></returns>
        structTreeViewItem LoadFilesForTreeViewList(structTreeViewItem treeViewItem)
        {
            try
            {
                string timeViewTag = treeViewItem.Tag.ToString();
                // Allocates Items when LoadDirectoriesForTreeViewList found no subfolders, so
                // every record returned from this call has a list.
                if (treeViewItem.Items == null)
                {
                    treeViewItem.Items = new List<structTreeViewItem>();
                }
                structTreeViewItem fileTreeViewItem;
                string[] allFiles = System.IO.Directory.GetFiles(timeViewTag);
                foreach (string file in allFiles)
                {
                    FileInfo fileInfo = new FileInfo(file);
                    if (fileInfo != null && fileInfo.Exists)
                    {
                        if (fileInfo.Extension.ToLowerInvariant() == (".ics").ToLowerInvariant() ||
                            fileInfo.Extension.ToLowerInvariant() == (".library-ms").ToLowerInvariant())
                        {
                            fileTreeViewItem = new structTreeViewItem();
                            fileTreeViewItem.Tag = file;
                            // The record version only marks libraries. Their contents are loaded
                            // later, when the node expands.
                            if (System.IO.Path.GetExtension(file).ToLowerInvariant() == (".library-ms").ToLowerInvariant())
                            {
                                fileTreeViewItem.Header = System.IO.Path.GetFileNameWithoutExtension(fileInfo.Name);
                                fileTreeViewItem.MappedPath = treeViewItem.MappedPath + DirectorySepratorChracter + fileTreeViewItem.Header;
                                fileTreeViewItem.IsLibrary = true;
                            }
                            else
                            {
                                fileTreeViewItem.Header = fileInfo.Name;
                                fileTreeViewItem.MappedPath = treeViewItem.MappedPath + DirectorySepratorChracter + fileTreeViewItem.Header;
                                fileTreeViewItem.IsFile = true;
                            }
                            treeViewItem.Items.Add(fileTreeViewItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return treeViewItem;
        }

        string GetDefaultSaveLocationFromLibrary(string path)
        {
            string directoryName = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    // Returns an empty string for empty input, a library that does not load, or
                    // any error. Callers take empty to mean no save location.
                    Windows7.DesktopIntegration.ShellLibrary sLibrary = Windows7.DesktopIntegration.ShellLibrary.Load((path), true);
                    if (sLibrary != null)
                    {
                        directoryName = sLibrary.DefaultSaveFolder;
                        //If library does not have any default directory
                        if (string.IsNullOrEmpty(directoryName))
                        {
                            // A library without a default save folder gets the user's Personal
                            // folder, which is created if missing and added to the library through
                            // AddFolder. The default save folder is then read again.
                            directoryName = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                            if (!System.IO.Directory.Exists(directoryName))
                            {
                                System.IO.Directory.CreateDirectory(directoryName);
                            }
                            sLibrary.AddFolder(directoryName);
                            directoryName = sLibrary.DefaultSaveFolder;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return directoryName;
        }
        /// <summary>
        /// True only when the library loads and has a non-empty default save folder. Any error
        /// gives false.
        /// </summary>
        private bool LibraryHasDefaultFolder(string librayPath)
        {
            try
            {
                if (!string.IsNullOrEmpty(librayPath))
                {
                    Windows7.DesktopIntegration.ShellLibrary sLibrary = Windows7.DesktopIntegration.ShellLibrary.Load(librayPath, false);
                    if (sLibrary != null && !string.IsNullOrEmpty(sLibrary.DefaultSaveFolder))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return false;
        }
        #endregion
    }
}
