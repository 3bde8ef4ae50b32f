/*
 * Tracks the lock state of the current designer selection and answers whether edit, transform,
 * group, delete and paste commands should be enabled. After AttachSelectionListener subscribes to
 * the selection service, each selection change runs updateButtonStatus, and so does each change of
 * the lock property on a selected non-root item. updateButtonStatus recounts unlocked, locked and
 * group items, recomputes the primary-lock and root flags, and re-subscribes to the new selection.
 * The count-based queries only read these cached values, so they reflect the selection as of the
 * last update. GetActiveMonitor finds the instance for the active graphics view through its design
 * context's services.
 */
namespace DesignerLockMonitoring
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.SharpDevelop.Gui;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using System.ComponentModel;

    #endregion

    internal class SelectionLockMonitor
    {
        /// <summary>
        /// Cached counts and flags are written only by updateButtonStatus. They stay zero and false
        /// until the first selection change after AttachSelectionListener, so the count-based
        /// queries answer false until then.
        /// </summary>
        private int unLockedItemCount;
        private int lockedItemCount;
        private int groupItemCount;
        private bool isPrimaryItemLocked;
        private bool isRootSelected;
        private readonly DesignContext context;
        /// <summary>
        /// Non-root items of the last processed selection that currently carry
        /// item_PropertyChanged. It is null until the first update, and the register and unregister
        /// loops skip a null value.
        /// </summary>
        private IEnumerable<DesignItem> linkedDesignItems;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int getUnLockedItemCount() {
            return unLockedItemCount;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void setUnLockedItemCount(int a) {
            unLockedItemCount = a;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int getLockedItemCount() {
            return lockedItemCount;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void setLockedItemCount(int a) {
            lockedItemCount = a;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int getGroupItemCount() {
            return groupItemCount;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void setGroupItemCount(int a) {
            groupItemCount = a;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsRootSelected() {
            return isRootSelected;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void setRootSelected(bool a) {
            isRootSelected = a;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsSingleUnlocked() {
            return getUnLockedItemCount() == 1;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsSingleUnlockedOrGroup() {
            // True when exactly one unlocked item or exactly one locked item is selected. For
            // example, 3 unlocked and 1 locked gives true through the second test.
            return getUnLockedItemCount() == 1 || getLockedItemCount() == 1;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool HasUnlockedItems() {
            return getUnLockedItemCount() >= 1;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool HasUnlockedOrGroupItems() {
            // The second test is simply lockedItemCount >= 1, so any selected locked item makes
            // this true even with no unlocked items.
            return getUnLockedItemCount() >= 1 || !(getLockedItemCount() < 1);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool HasMultipleUnlockedItems() {
            return getUnLockedItemCount() >= 2;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsPrimaryLocked() {
            return isPrimaryItemLocked;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void setPrimaryItemLocked(bool a) {
            isPrimaryItemLocked = a;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsSingleUnlockedGroupItem() {
            // groupItemCount counts only unlocked group items, so this is true when the single
            // unlocked item is itself a group.
            return getGroupItemCount() == 1 && getUnLockedItemCount() == 1;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CanEditSelection() {
            // Edit and delete need at least one unlocked item, while transform and group also
            // accept a selection with locked items.
            return HasUnlockedItems();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CanTransformSelection() {
            return HasUnlockedOrGroupItems();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CanGroupSelection() {
            return HasUnlockedOrGroupItems();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CanPaste() {
            // Depends only on the clipboard service, not on the cached counts, so it gives an
            // answer even before any selection update.
            return context.Services.GetGraphicsClipboard().HasGraphics;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CanDeleteSelection() {
            return HasUnlockedItems();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool HasUnlockedSelection() {
            return getUnLockedItemCount() > 0;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool HasGroupItems() {
            // Reads the locked count, not groupItemCount.
            return getLockedItemCount() > 0;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SelectionLockMonitor GetActiveMonitor() {
            // Each missing link in the chain of workbench, active view, graphics view, design
            // context and services yields null, so callers must handle a null monitor.
            IWorkbench workbench = WorkbenchSingleton.Workbench;
            if (workbench == null || workbench.ActiveViewContent == null)
            {
                return null;
            }

            IGraphicsViewContent view = workbench.ActiveViewContent as IGraphicsViewContent;
            if (view == null)
            {
                return null;
            }

            DesignContext designContext = (DesignContext)view.DesignContext;
            if (designContext == null || designContext.Services == null)
            {
                return null;
            }

            // The direct cast throws if the lookup returns an object of another type, while a null
            // result passes through as null.
            return (SelectionLockMonitor)ServiceContainerExtension.PH2FABeQi2(designContext.Services);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SelectionLockMonitor(DesignContext context) {
            this.context = context;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AttachSelectionListener() {
            // The queries stay at their initial values until this is called. Calling it twice adds
            // two subscriptions and runs each update twice.
            context.Services.Selection.SelectionChanged += new EventHandler<DesignItemCollectionEventArgs>(Selection_SelectionChanged);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DetachSelectionListener() {
            // A new delegate built from the same target and method compares equal to the one
            // added, so this removes the subscription made in AttachSelectionListener.
            context.Services.Selection.SelectionChanged -= new EventHandler<DesignItemCollectionEventArgs>(Selection_SelectionChanged);
            // Also drops the item handlers added by the last update.
            unRegisterPropertyChanged();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Selection_SelectionChanged(object sender, DesignItemCollectionEventArgs e) {
            updateButtonStatus();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void updateButtonStatus() {

            // The previous snapshot's handlers must go first. Without this, items that stay
            // selected would gain one more handler per update and run this method several times
            // per lock change.
            this.unRegisterPropertyChanged();

            IEnumerable<DesignItem> unLockedItems = getUnLockedItems();
            // These counts cover the whole selection, including the root item when it is selected;
            // only noRootItems leaves the root out. Where is deferred, so each Count() and the
            // later ToList enumerate SelectedItems again.
            int unLockedItemCount = unLockedItems.Count();
            IEnumerable<DesignItem> noRootItems = selectedNoRootItems();
            int noRootItemCount = noRootItems.Count();
            int lockedItemCount = getLockedItems().Count();

            setRootSelected(context.Services.Selection.SelectedItems.Contains(context.RootItem));
            setUnLockedItemCount(unLockedItemCount);
            setLockedItemCount(lockedItemCount);
            // Counts group items among the unlocked items only; locked groups are not included.
            setGroupItemCount(unLockedItems.Count(item => item.IsGroupItem()));
            updatePrimaryItemLock(unLockedItemCount, noRootItemCount);

            // This is a snapshot of the selection at this moment, so unRegisterPropertyChanged
            // later works on exactly the items that received handlers here.
            this.linkedDesignItems = noRootItems.ToList();
            this.registerPropertyChanged();

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IEnumerable<DesignItem> getUnLockedItems() {
            return context.Services.Selection.SelectedItems.OnlyUnLockedItems();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IEnumerable<DesignItem> selectedNoRootItems() {
            return context.Services.Selection.SelectedItems.Where(isNotRootItem);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IEnumerable<DesignItem> getLockedItems() {
            return context.Services.Selection.SelectedItems.OnlyLockedItems();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void updatePrimaryItemLock(int unLockedItemCount, int noRootItemCount) {
            // Fewer than two non-root items, for example only the root plus one shape, never
            // counts as a locked primary.
            if (noRootItemCount < 2)
            {
                setPrimaryItemLocked(false);
            }
            else if (unLockedItemCount == 0)
            {
                // Two or more non-root items that are all locked also leave the flag false.
                setPrimaryItemLocked(false);
            }
            else if (unLockedItemCount > 1)
            {
                // Two or more unlocked items set the flag to true without looking at the primary
                // item.
                setPrimaryItemLocked(true);
            }
            else
            {
                // Exactly one unlocked item among at least two non-root items, for example one
                // unlocked and two locked: the answer comes from the primary selection's own lock
                // state.
                DesignItem primaryItem = context.Services.Selection.PrimarySelection;
                setPrimaryItemLocked(primaryItem.IsLocked(false));
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void registerPropertyChanged() {
            if (linkedDesignItems != null)
            {
                foreach (DesignItem item in linkedDesignItems)
                {
                    item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void unRegisterPropertyChanged() {
            if (linkedDesignItems != null)
            {
                foreach (DesignItem item in linkedDesignItems)
                {
                    item.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void item_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only lock changes matter, so any other property change on a selected item is
            // ignored. The recount then swaps the handlers while this handler is still running for
            // one of those items.
            if (e.PropertyName != DesignTimeProperties.IsLockedProperty.Name) return;
            this.updateButtonStatus();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool isNotRootItem(DesignItem item) {
            // Used as the Where predicate in selectedNoRootItems to drop the context's root item,
            // so the root never receives a property-changed handler.
            return item != context.RootItem;
        }
    }
}
