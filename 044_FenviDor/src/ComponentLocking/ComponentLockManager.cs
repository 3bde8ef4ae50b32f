/*
 * Locks and unlocks design items in a designer view and reports lock state. A manager is bound to
 * one DesignContext when it is built. Each use of its private LockTracker and Selection properties
 * looks the service up again in that context's container, so the context is the only thing kept.
 * Lock and Unlock each gather the relevant selected items, set their design-time IsLocked attached
 * property inside one named change group, and commit or abort it as a unit. The static helpers get
 * the manager for the active workbench view and read one item's lock flag, optionally from its
 * group ancestor.
 */
using System;
using System.Collections.Generic;

using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;

using GraphicsSelectionLocking;
using GroupGraphicsCommands;

using ICSharpCode.Core;
using ICSharpCode.WpfDesign;

using Reversible;

using DesignTimeProperties = FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties;

namespace ComponentLocking
{
    /// <summary>
    ///     设计视图支持的工具.
    /// </summary>
    internal class ComponentLockManager
    {
        /// <summary>
        /// Source of the service container and of the change groups that hold the lock edits; set
        /// once in the constructor and never null.
        /// </summary>
        private readonly DesignContext _designerContext;

        /// <summary>
        ///     根据设计上下文创建工具相关服务.
        /// </summary>
        /// <param name="context">设计上下文 (用于事务).</param>
        public ComponentLockManager(DesignContext context) {
            if (context == null) throw new ArgumentNullException("context");
            _designerContext = context;
        }

        /// <summary>
        /// Resolved on every access rather than stored, so it reflects whatever the container holds
        /// at call time; Selection below works the same way.
        /// </summary>
        private SelectionLockTracker LockTracker {
            get {
                return ServiceContainerExtension.GetCoreService(_designerContext.Services);
            }
        }

        private DesignModel.SelectionHelper Selection {
            get {
                return ServiceContainerExtension.GetRootService(_designerContext.Services);
            }
        }

        #region <Static Helper Methods> 

        /// <summary>
        /// Follows workbench, active view, graphics view content, design context and its services,
        /// and returns null as soon as any link is missing or the active view is not an
        /// IGraphicsViewContent; only a complete chain reaches the service lookup.
        /// </summary>
        public static ComponentLockManager GetForActiveWorkbench()
        {
            var workbench = ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench;
            if (workbench == null || workbench.ActiveViewContent == null) {
                return null;
            }
            var viewContent = workbench.ActiveViewContent as IGraphicsViewContent;
            if (viewContent == null) {
                return null;
            }
            var designContext = viewContent.DesignContext;
            if (designContext == null || designContext.Services == null) {
                return null;
            }
            return ServiceContainerExtension.GetTransactionService(designContext.Services);
        }

        #endregion 

        #region <Helper Methods> 

        /// <summary>
        ///     检查组件是否锁定.
        /// </summary>
        /// <param name="invokeAncestor">if set to <c>true</c> 检查所在组是否锁定.</param>
        /// <returns></returns>
        public static bool IsItemLocked(object component, bool invokeAncestor = false)
        {
            // The cast throws InvalidCastException if component is not a DesignItem.
            var item = (DesignItem)component;
            // With invokeAncestor set, a grouped item reports its group's flag instead of its own,
            // e.g. an unlocked child inside a locked group yields true; a grouped item whose
            // ancestor cannot be found throws.
            if (invokeAncestor && GroupElementsCommand.IsInGroup(item)) {
                var groupItem = GroupElementsCommand.FindGroupAncestor(item);
                if (groupItem == null) throw new ArgumentNullException("groupItem");
                return DesignTimeProperties.GetIsLocked(groupItem.View);
            }
            return DesignTimeProperties.GetIsLocked(item.View);
        }

        #endregion 

        #region <Properties> 

        /// <summary>
        ///     获取一个值指示是否存在未锁定的组件.
        /// </summary>
        /// <value></value>
        public bool IsGroupSelected() {
            // The result comes straight from the tracker's HasUnlockedCount, with the method name
            // taken as it stands.
            return LockTracker.HasUnlockedCount();
        }

        /// <summary>
        ///     获取一个值指示是否存在已锁定的组件.
        /// </summary>
        /// <value></value>
        public bool IsGroupEmpty() {
            return LockTracker.HasLockedCount();
        }

        #endregion 

        #region <Operation Methods> 

        /// <summary>
        ///     锁定设计组件.
        /// </summary>
        public void Lock()
        {
            // Only selected items that are currently unlocked are changed; when there are none,
            // the group still opens and commits with just the two bracketing edits.
            ICollection<DesignItem> components = Selection.GetUnlockedItems();
            var changeGroup = _designerContext.OpenGroup(StringParser.Parse("${res:XML.Toolbar.Layout.Lock}"), components);
            try {
                // An ExtensionRemovalEdit flagged true is recorded before the property writes and
                // one flagged false after them, so both sit in the same change group around the
                // lock changes.
                Transaction.Current.AddEdit(new ExtensionRemovalEdits.ExtensionRemovalEdit(_designerContext, true));
                foreach (var component in components) {
                    DesignItemExtension.SetAttachedPropertyValue(component, DesignTimeProperties.IsLockedProperty, true);
                }

                // Runs after every lock flag is set and before the closing edit is added.
                ExtensionRemovalEdits.ExtensionRemovalEdit.RefreshCanvasResizeAdorner(_designerContext);

                Transaction.Current.AddEdit(new ExtensionRemovalEdits.ExtensionRemovalEdit(_designerContext, false));

                changeGroup.Commit();
            } catch {
                changeGroup.Abort();
                throw;
            }
        }

        /// <summary>
        ///     解锁设计组件.
        /// </summary>
        public void Unlock()
        {
            // Mirrors Lock, but acts only on locked selected items and clears the flag, with the
            // same edit bracketing, adorner refresh and commit-or-abort handling.
            ICollection<DesignItem> components = Selection.GetLockedItems();
            var changeGroup = _designerContext.OpenGroup(StringParser.Parse("${res:XML.Toolbar.Layout.Unlock}"), components);
            try {
                Transaction.Current.AddEdit(new ExtensionRemovalEdits.ExtensionRemovalEdit(_designerContext, true));
                foreach (var component in components) {
                    DesignItemExtension.SetAttachedPropertyValue(component, DesignTimeProperties.IsLockedProperty, false);
                }

                ExtensionRemovalEdits.ExtensionRemovalEdit.RefreshCanvasResizeAdorner(_designerContext);

                Transaction.Current.AddEdit(new ExtensionRemovalEdits.ExtensionRemovalEdit(_designerContext, false));

                changeGroup.Commit();
            } catch {
                changeGroup.Abort();
                throw;
            }
        }

        #endregion 
    }
}
