/*
 * Tracks the current selection of a graphics design context, split into unlocked items, locked
 * items and unlocked groups, and answers yes/no queries such as whether cut, align or paste should
 * be enabled. Subscribe hooks the selection service, and each SelectionChanged runs Do, which
 * recounts everything. Do also attaches a PropertyChanged handler to the non-root selected items,
 * so that a change to their IsLocked property triggers the same recount. Unsubscribe detaches the
 * selection handler and the item handlers. All state comes from the DesignContext passed to the
 * constructor, and the counts stay at zero until the first recount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;

namespace GraphicsSelectionLocking
{
    class SelectionLockTracker
    {
        int lockedItemCount;        //选中的锁定对象的个数
        int selectedItemsCount;     //选中的未锁定对象的个数
        int groupItemNumber;        //选中的Group对象的个数

        /// <summary>
        /// Holds the DesignContext given to the constructor; every use casts it back to that type.
        /// </summary>
        readonly object syncRoot;
        /// <summary>
        /// Non-root selected items that the last recount gave a PropertyChanged handler.
        /// </summary>
        IEnumerable<DesignItem> treeViewItemSource;

        /// <summary>
        /// Set by Do; true when the context's RootItem is in the full selection, whether it is
        /// locked or not.
        /// </summary>
        public bool IsRootSelected { get; private set; }

        public bool IsExactlyOneUnlocked()
        {
            return selectedItemsCount == 1;
        }

        public bool IsOneUnlockedOrLocked()
        {
            // For example, no unlocked items and one locked item gives true.
            return selectedItemsCount == 1 || lockedItemCount == 1;
        }

        public bool HasUnlocked()
        {
            return selectedItemsCount >= 1;
        }

        public bool HasUnlockedOrAnyLocked()
        {
            return selectedItemsCount >= 1 || lockedItemCount >= 1;
        }

        public bool HasMultipleUnlocked()
        {
            return selectedItemsCount >= 2;
        }

        /// <summary>
        /// Recomputed by UpdateCanAlign on each recount.
        /// </summary>
        public bool CanAlign { get; private set; }

        public bool IsOneSelectedAndOneUnlocked()
        {
            // groupItemNumber counts only unlocked groups, so this is true when the single
            // unlocked selected item is itself a group.
            return groupItemNumber == 1 && selectedItemsCount == 1;
        }

        public bool HasUnlockedSelection()
        {
            return HasUnlocked();
        }

        // The editor's cut, copy and delete act on the unlocked selection (GraphicsViewContent's Delete takes
        // OnlyUnLockedItems, and cut is a copy and a delete).
        public bool CanCut()
        {
            return HasUnlocked();
        }

        public bool CanCopy()
        {
            return HasUnlocked();
        }

        public bool CanDelete()
        {
            return HasUnlocked();
        }

        public bool IsActive { get; set; }

        public bool IsAnyUnlocked()
        {
            return HasUnlockedOrAnyLocked();
        }

        public bool ShouldRefreshUnlocked()
        {
            return HasUnlockedOrAnyLocked();
        }

        public bool CanPaste()
        {
            // Depends only on the graphics clipboard of the context's services, not on any
            // selection count.
            return ServiceContainerExtension.GetGraphicsClipboard(((DesignContext)syncRoot).Services).HasGraphics;
        }

        public bool HasUnlockedAny()
        {
            return HasUnlocked();
        }

        public bool HasUnlockedCount()
        {
            return selectedItemsCount > 0;
        }

        public bool HasLockedCount()
        {
            return lockedItemCount > 0;
        }

        /// <summary>
        /// Walks the workbench, its active view, that view's IGraphicsViewContent and its
        /// DesignContext services, and returns the tracker registered there. It returns null if any
        /// link is missing or the active view is not a graphics view.
        /// </summary>
        public static SelectionLockTracker FromActiveView()
        {
            var workbench = WorkbenchSingleton.Workbench;
            if (workbench != null)
            {
                if (workbench.ActiveViewContent != null)
                {
                    var viewContent = workbench.ActiveViewContent as IGraphicsViewContent;
                    if (viewContent != null)
                    {
                        var designContext = viewContent.DesignContext;
                        if (designContext != null && designContext.Services != null)
                        {
                            return ServiceContainerExtension.GetCoreService(designContext.Services);
                        }
                    }
                }
            }
            return null;
        }

        public SelectionLockTracker(DesignContext context)
        {
            this.syncRoot = context;
        }

        /// <summary>
        /// The counts keep their default values until the first selection change after this call.
        /// </summary>
        public void Subscribe()
        {
            ((DesignContext)syncRoot).Services.Selection.SelectionChanged += OnSelectionChanged;
        }

        public void Unsubscribe()
        {
            ((DesignContext)syncRoot).Services.Selection.SelectionChanged -= OnSelectionChanged;

            // Also removes the IsLocked watchers from the non-root items.
            ReleaseTreeViewSource();
        }

        void OnSelectionChanged(object sender, DesignItemCollectionEventArgs e)
        {
            Do();
        }

        void Do()
        {
            // Handlers must be removed before treeViewItemSource is replaced, because afterwards
            // the old items can no longer be reached to remove them.
            ReleaseTreeViewSource();

            var items = GetSelectedItems();
            int count = items.Count();

            var nonRootItems = GetNonRootSelectedItems();
            int nonRootCount = nonRootItems.Count();

            int lockedCount = GetLockedItems().Count();

            // Checks the full selection, so a locked root still counts as selected.
            IsRootSelected = ((DesignContext)syncRoot).Services.Selection.SelectedItems.Contains(((DesignContext)syncRoot).RootItem);
            selectedItemsCount = count;
            lockedItemCount = lockedCount;
            groupItemNumber = items.Count(x => x.IsGroupItem());

            // Passes the unlocked count and the non-root count, which includes locked items, as
            // unlockedCount and itemCount.
            UpdateCanAlign(count, nonRootCount);

            this.treeViewItemSource = nonRootItems;
            // Subscribing after the counts are updated means an IsLocked change on any of these
            // items repeats this whole recount.
            ObserveLockedItemPropertyChanged();
        }

        IEnumerable<DesignItem> GetSelectedItems()
        {
            return ((DesignContext)syncRoot).Services.Selection.SelectedItems
                .OnlyUnLockedItems();
        }

        IEnumerable<DesignItem> GetNonRootSelectedItems()
        {
            return ((DesignContext)syncRoot).Services.Selection.SelectedItems.Where(IsNotRootItem);
        }

        IEnumerable<DesignItem> GetLockedItems()
        {
            return ((DesignContext)syncRoot).Services.Selection.SelectedItems.OnlyLockedItems();
        }

        void UpdateCanAlign(int unlockedCount, int itemCount)
        {
            bool b = false;

            // Aligning needs at least two non-root items; for example, the root plus one shape
            // gives itemCount 1, so the result is false.
            if (itemCount < 2)
            {
                b = false;
            }
            else if (unlockedCount == 0)
            {
                b = false;
            }
            else if (unlockedCount <= 1)
            {
                // Reached when exactly one item among two or more non-root items is unlocked, for
                // example three shapes with two of them locked, and the primary selection's
                // IsLocked(false) then decides. Three unlocked shapes take the else branch instead
                // and give true.
                var item = ((DesignContext)syncRoot).Services.Selection.PrimarySelection;
                b = item.IsLocked(false);
            }
            else
            {
                b = true;
            }

            CanAlign = b;
        }

        void ObserveLockedItemPropertyChanged()
        {
            if (this.treeViewItemSource == null)
                return;

            foreach (var item in this.treeViewItemSource)
            {
                item.PropertyChanged += DesignItem_PropertyChanged;
            }
        }

        void ReleaseTreeViewSource()
        {
            if (this.treeViewItemSource == null)
                return;

            foreach (var item in this.treeViewItemSource)
            {
                item.PropertyChanged -= DesignItem_PropertyChanged;
            }
        }

        void DesignItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsLocked changes cause a recount; changes to other properties leave the counts
            // as they are.
            if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
            {
                Do();
            }
        }

        bool IsNotRootItem(DesignItem a)
        {
            // Compares by reference against the context's RootItem.
            return a != ((DesignContext)syncRoot).RootItem;
        }
    }
}
