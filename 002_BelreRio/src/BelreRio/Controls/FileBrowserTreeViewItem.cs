/*
 * A WPF tree view item for a file browser that opens and closes a popup from its control template
 * when a selected item with children is clicked, and deselects itself when it loses focus or its
 * popup closes. Loaded looks up the template parts and hooks the popup's Closed event, which sets
 * a flag that the next preview mouse up consumes and returns early on; every preview mouse down
 * clears that flag first. Clone copies an item together with one level of its non-file children,
 * each child copied without its own children by CloneItem.
 */
namespace BelreRio.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using LorvoVan.Common;

    public class FileBrowserTreeViewItem : System.Windows.Controls.TreeViewItem, ICloneable
    {
        /// <summary>
        /// Registered without metadata, so each of these flags defaults to false until set.
        /// </summary>
        public static readonly DependencyProperty IsNewlyAddedNodeProperty = DependencyProperty.Register("IsNewlyAddedNode",
                                                                                                typeof(bool), typeof(FileBrowserTreeViewItem));

        public static readonly DependencyProperty IsFileProperty = DependencyProperty.Register("IsFile",
                                                                        typeof(bool), typeof(FileBrowserTreeViewItem));

        public static readonly DependencyProperty IsLastItemProperty = DependencyProperty.Register("IsLastItem",
                                                                        typeof(bool), typeof(FileBrowserTreeViewItem));

        public static readonly DependencyProperty IsLibraryProperty = DependencyProperty.Register("IsLibrary",
                                                                        typeof(bool), typeof(FileBrowserTreeViewItem));

        public static readonly DependencyProperty IsShowPopupProperty = DependencyProperty.Register("IsShowPopup",
                                                                        typeof(bool), typeof(FileBrowserTreeViewItem));

        private string mappedPath = null;
        private bool isLibrary = false;
        private bool isFile = false;
        private List<FileBrowserTreeViewItem> currentNodePathList = null;
        /// <summary>
        /// Filled lazily in Loaded from the template part named "TreeViewItemPopup"; stays null if
        /// the template has no such part, and then clicks never toggle a popup.
        /// </summary>
        public Popup TreeViewItemPopup = null;
        public PathEx ParentPath = null;
        private ToggleButton Expander = null;
        /// <summary>
        /// Set only when the popup closes while this item is selected, so the mouse up that follows
        /// returns early instead of reopening the popup at once.
        /// </summary>
        private bool isClosedFromOutSide = false;

        public List<FileBrowserTreeViewItem> CurrentNodePathList
        {
            get { return currentNodePathList; }
            set { currentNodePathList = value; }
        }

        public bool IsFile
        {
            get { return (bool)GetValue(IsFileProperty); }
            set { SetValue(IsFileProperty, value); }
        }

        public bool IsLibrary
        {
            get { return (bool)GetValue(IsLibraryProperty); }
            set { SetValue(IsLibraryProperty, value); }
        }

        public bool IsNewlyAddedNode
        {
            get { return (bool)GetValue(IsNewlyAddedNodeProperty); }
            set { SetValue(IsNewlyAddedNodeProperty, value); }
        }

        public bool IsShowPopup
        {
            get { return (bool)GetValue(IsShowPopupProperty); }
            set { SetValue(IsShowPopupProperty, value); }
        }

        public string MappedPath
        {
            get { return mappedPath; }
            set { mappedPath = value; }
        }

        public FileBrowserTreeViewItem()
        {
            this.PreviewMouseUp += new MouseButtonEventHandler(CustomizedTreeViewItem_PreviewMouseUp);
            this.LostFocus += new RoutedEventHandler(FileBrowserTreeViewItem_LostFocus);
            this.Loaded += new RoutedEventHandler(FileBrowserTreeViewItem_Loaded);
            this.PreviewMouseDown += new MouseButtonEventHandler(FileBrowserTreeViewItem_PreviewMouseDown);
        }

        public FileBrowserTreeViewItem(string Header)
            : this()
        {
            this.Header = Header;
        }

        #region Events

        void FileBrowserTreeViewItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clearing here means the flag only suppresses a mouse up when the popup closed after
            // the mouse down that came before it.
            isClosedFromOutSide = false;
        }

        void FileBrowserTreeViewItem_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The null check stops the Closed handler from being attached a second time if
                // Loaded is raised again.
                if (TreeViewItemPopup == null)
                {
                    // FindName gives null for a missing name; a missing template or a part of
                    // another type throws, and that is caught and logged below.
                    TreeViewItemPopup = (Popup)this.Template.FindName("TreeViewItemPopup", this);

                    if (TreeViewItemPopup != null)
                    {
                        TreeViewItemPopup.Closed += new EventHandler(TreeViewItemPopup_Closed);
                    }
                }

                if (Expander == null)
                {
                    Expander = (ToggleButton)this.Template.FindName("Expander", this);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void TreeViewItemPopup_Closed(object sender, EventArgs e)
        {
            try
            {
                // Deselecting only a selected item, so the flag is never raised for an item the
                // user had not picked.
                if (IsSelected)
                {
                    this.IsSelected = false;
                    this.isClosedFromOutSide = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void FileBrowserTreeViewItem_LostFocus(object sender, RoutedEventArgs e)
        {
            // LostFocus bubbles in WPF, so a parent item is also deselected when focus leaves one
            // of its descendants.
            IsSelected = false;
        }

        void CustomizedTreeViewItem_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //when mouse is scrolled in fileBrowserTreeView
                if (BelreRio.CommonControls.Common.hasFileBrowserTreeViewScrolled || isClosedFromOutSide)
                {
                    if (isClosedFromOutSide)
                    {
                        isClosedFromOutSide = false;
                    }
                    return;
                }

                if (!IsSelected)
                {
                    IsSelected = true;
                }

                //if click on arrow then do not show popup
                if (e.Source == this && HasItems && !(e.OriginalSource is Thumb) && !(e.OriginalSource is RepeatButton) && TreeViewItemPopup != null)
                {
                    TreeViewItemPopup.IsOpen = !TreeViewItemPopup.IsOpen;
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        /// <summary>
        /// Header and Tag are shared by reference, and ParentPath, CurrentNodePathList and
        /// IsShowPopup keep their defaults. Example: folder A holding subfolder B (which holds C)
        /// and file f clones to A containing an empty B.
        /// </summary>
        public object Clone()
        {
            FileBrowserTreeViewItem item = new FileBrowserTreeViewItem();
            item.Header = Header;
            item.Tag = Tag;
            item.mappedPath = MappedPath;
            item.IsFile = IsFile;
            item.IsLibrary = IsLibrary;
            item.IsNewlyAddedNode = IsNewlyAddedNode;

            // The loop casts every entry, so Items must hold only FileBrowserTreeViewItem objects
            // or this throws InvalidCastException.
            foreach (FileBrowserTreeViewItem subItem in Items)
            {
                if (subItem.IsFile == false)
                {
                    item.Items.Add(subItem.CloneItem());
                }
            }
            return item;
        }

        /// <summary>
        /// Copies the same fields as Clone but no children, which caps Clone at one level of depth.
        /// </summary>
        public object CloneItem()
        {
            FileBrowserTreeViewItem item = new FileBrowserTreeViewItem();
            item.Header = Header;
            item.Tag = Tag;
            item.mappedPath = MappedPath;
            item.IsFile = IsFile;
            item.IsLibrary = IsLibrary;
            item.IsNewlyAddedNode = IsNewlyAddedNode;
            item.Items.Clear();
            return item;
        }
    }
}
