/*
 * Tracks how many items in the current design selection are locked, unlocked or groups, and
 * answers yes/no queries over those counts. Once SubscribeSelectionChanged is called, each
 * selection change recomputes the counts, whether the root is selected and a lock flag. It then
 * attaches a PropertyChanged handler to the selected non-root items, so a change to their lock
 * property triggers the same recompute. FindActiveTracker reaches the instance held by the active
 * workbench view's design context services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FenviDor.GraphicsDesign.GraphicsClipboard;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.SharpDevelop.Gui;

namespace DesignServices
{
    internal class SelectionLockTracker
    {
        // 锁定数量 为了对其赋值
        private int _lockCount;

        // 解开数量 为了对其赋值
        private int _unlockCount;
        /// <summary>
        /// Number of unlocked selected items that are group items, set during each recompute.
        /// </summary>
        private int _groupCount;
        /// <summary>
        /// True when the design context's root item is among the selected items.
        /// </summary>
        private bool _isRootSelected;

        // 锁定状态
        private bool _isLocked;
        /// <summary>
        /// Written only through SetEnabled; the selection recompute never reads or changes it.
        /// </summary>
        private bool _isEnabled;
        private readonly DesignContext _designnote;
        /// <summary>
        /// Non-root selected items whose PropertyChanged events carry this tracker's handler; null
        /// until the first recompute.
        /// </summary>
        private IEnumerable<DesignItem> _selectionItems;

        private int LockCount()
        {
            return _lockCount;
        }

        private void SetLockCount(int a)
        {
            _lockCount = a;
        }

        private int UnlockCount()
        {
            return _unlockCount;
        }

        private void SetUnlockCount(int a)
        {
            _unlockCount = a;
        }

        private int GroupCount()
        {
            return _groupCount;
        }

        private void SetGroupCount(int a)
        {
            _groupCount = a;
        }

        public bool IsRootSelected()
        {
            return _isRootSelected;
        }

        private void SetIsRootSelected(bool a)
        {
            _isRootSelected = a;
        }

        public bool HasExactlyOneUnlocked()
        {
            return UnlockCount() == 1;
        }

        /// <summary>
        /// True if either count is exactly one, so one unlocked item plus three locked ones still
        /// gives true.
        /// </summary>
        public bool HasExactlyOneItem()
        {
            return UnlockCount() == 1 || LockCount() == 1;
        }

        public bool HasUnlocked()
        {
            return UnlockCount() >= 1;
        }

        public bool HasAnyItems()
        {
            return UnlockCount() >= 1 || LockCount() >= 1;
        }

        public bool HasMultipleUnlocked()
        {
            return UnlockCount() >= 2;
        }

        public bool IsLocked()
        {
            return _isLocked;
        }

        private void SetIsLocked(bool a)
        {
            _isLocked = a;
        }

        /// <summary>
        /// Both counts come from the unlocked items, so this holds when the single unlocked
        /// selected item is itself a group.
        /// </summary>
        public bool HasSingleUnlockedGroup()
        {
            return GroupCount() == 1 && UnlockCount() == 1;
        }

        public bool CanEditUnlocked()
        {
            return HasUnlocked();
        }

        public bool IsEnabled()
        {
            return _isEnabled;
        }

        public void SetEnabled(bool a)
        {
            _isEnabled = a;
        }

        public bool HasAnySelection()
        {
            return HasAnyItems();
        }

        public bool HasAnyContent()
        {
            return HasAnyItems();
        }

        public bool HasGraphicsOnClipboard()
        {
            return _designnote.Services.GetGraphicsClipboard().HasGraphics;
        }

        public bool HasUnlockedSelection()
        {
            return HasUnlocked();
        }

        public bool HasAnyUnlockedItems()
        {
            return UnlockCount() > 0;
        }

        public bool HasAnyLockedItems()
        {
            return LockCount() > 0;
        }

        /// <summary>
        /// Returns null at the first missing link in the chain from workbench to services. The
        /// final cast is explicit, so a service object of another type throws instead of yielding
        /// null.
        /// </summary>
        public static SelectionLockTracker FindActiveTracker()
        {
            FenviDor.GraphicsDesign.IGraphicsViewContent viewContent;
            if (WorkbenchSingleton.Workbench == null) return null;
            if (WorkbenchSingleton.Workbench.ActiveViewContent == null) return null;
            viewContent = WorkbenchSingleton.Workbench.ActiveViewContent as FenviDor.GraphicsDesign.IGraphicsViewContent;
            if (viewContent == null) return null;
            if (viewContent.DesignContext == null) return null;
            if (viewContent.DesignContext.Services == null) return null;
            return (SelectionLockTracker)viewContent.DesignContext.Services.GetSelectionLockTracker();
        }

        public SelectionLockTracker(DesignContext a)
        {
            _designnote = a;
        }

        /// <summary>
        /// Until this is attached and a selection change occurs, every count stays zero and the
        /// queries report an empty selection.
        /// </summary>
        public void SubscribeSelectionChanged()
        {
            (_designnote.Services.Selection as ISelectionService).SelectionChanged += OnSelectionChanged;
        }

        public void UnsubscribeSelectionChanged()
        {
            (_designnote.Services.Selection as ISelectionService).SelectionChanged -= OnSelectionChanged;
            // Detaches item handlers but leaves _selectionItems set, so a later recompute runs the
            // detach pass again over it.
            GraghicsInfoUnChagned();
        }

        // 事件处理
        private void OnSelectionChanged(object sender, DesignItemCollectionEventArgs e)
        {
            UpdateSelection();
        }

        // 更新选择状态
        private void UpdateSelection()
        {
            // Handlers come off the previously stored items before new ones are attached, so items
            // are not left with duplicate handlers.
            GraghicsInfoUnChagned();
            IEnumerable<DesignItem> unlockedItems = GetSelectionItems();
            int unlockedCount = unlockedItems.Count();
            IEnumerable<DesignItem> nonRootItems = GetNonRootItems();
            int nonRootCount = nonRootItems.Count();
            int lockedCount = GetSelectionLockedItems().Count();
            SetIsRootSelected(_designnote.Services.Selection.SelectedItems.Contains(_designnote.RootItem));
            SetUnlockCount(unlockedCount);
            SetLockCount(lockedCount);
            // Groups are counted among the unlocked items only.
            SetGroupCount(unlockedItems.Count(item => item.IsGroupItem()));
            UpdateLockState(unlockedCount, nonRootCount);
            // Where is deferred, so this stored query is enumerated again when handlers are
            // attached or detached, against whatever SelectedItems holds at that moment.
            _selectionItems = nonRootItems;
            GraghicsInfoChanged();
        }

        private IEnumerable<DesignItem> GetSelectionItems()
        {
            return _designnote.Services.Selection.SelectedItems.OnlyUnLockedItems();
        }

        private IEnumerable<DesignItem> GetNonRootItems()
        {
            return _designnote.Services.Selection.SelectedItems.Where(item => item != _designnote.RootItem);
        }

        private IEnumerable<DesignItem> GetSelectionLockedItems()
        {
            return _designnote.Services.Selection.SelectedItems.OnlyLockedItems();
        }

        private void UpdateLockState(int unlockedCount, int nonRootCount)
        {
            // With fewer than two non-root items the flag is false whatever their lock state; for
            // example, one locked shape alone gives false.
            if (nonRootCount < 2)
            {
                SetIsLocked(false);
                return;
            }
            // A multi-item selection with no unlocked items also gives false.
            if (unlockedCount == 0)
            {
                SetIsLocked(false);
                return;
            }
            // Two or more unlocked items among at least two non-root ones give true; for example,
            // three shapes with two unlocked give true.
            if (unlockedCount > 1)
            {
                SetIsLocked(true);
                return;
            }
            // Only exactly one unlocked item among two or more non-root items reaches here, and
            // then the primary selection's own lock state decides the flag.
            DesignItem primary = _designnote.Services.Selection.PrimarySelection;
            SetIsLocked(primary.IsLocked(false));
        }

        private void GraghicsInfoChanged()
        {
            if (_selectionItems != null)
            {
                foreach (var item in _selectionItems)
                {
                    item.PropertyChanged += OnItemPropertyChanged;
                }
            }
        }

        private void GraghicsInfoUnChagned()
        {
            if (_selectionItems != null)
            {
                foreach (var item in _selectionItems)
                {
                    item.PropertyChanged -= OnItemPropertyChanged;
                }
            }
        }


        /// <summary>
        /// Only a change of the lock property triggers a full recompute; every other property
        /// change on a selected item is ignored.
        /// </summary>
        private void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
            {
                UpdateSelection();
            }
        }

    }
}
