/*
 * Locks and unlocks the selected design items as one undoable step, and reports whether an item is
 * locked. Each command wraps one DesignContext and looks up its lock-state and selection providers
 * from that context's services on every access, so it keeps no other state. FromWorkbench finds
 * the instance registered for the active graphics view. Lock and Unlock each open an undo group,
 * write the IsLocked design-time property on every item, refresh, then commit or abort.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Designer.Xaml;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Designer.Controls;

using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop;
using SD = ICSharpCode.SharpDevelop;

using Reversible;

using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace DesignLocking
{
    class LockToggleCommand
    {
        /// <summary>
        /// The one context that all service lookups go through; the constructor rejects null, so it
        /// is never null afterwards.
        /// </summary>
        private readonly DesignContext designContext;
        
        /// <summary>
        /// Looked up anew on each read instead of cached, so the provider registered in the
        /// context's services at that moment is used.
        /// </summary>
        private LockStateProvider LockState
        {
            get { return ServiceContainerExtension.GetLockStateProvider(designContext.Services); }
        }
        
        private SelectionServiceProvider SelectionService
        {
            get { return ServiceContainerExtension.GetSelectionServiceProvider(designContext.Services); }
        }
        
        public LockToggleCommand(DesignContext context)
        {
        	if (context == null)
        		throw new ArgumentNullException("context");
        	
        	this.designContext = context;
        }
        
        /// <summary>
        /// Returns null at the first missing link: no workbench, no active view, an active view
        /// that is not an IGraphicsViewContent, or a view without a context or services. Otherwise
        /// the command comes from the service container rather than being newly built.
        /// </summary>
        public static LockToggleCommand FromWorkbench()
        {
        	if (SD.Gui.WorkbenchSingleton.Workbench != null) {
        		if (SD.Gui.WorkbenchSingleton.Workbench.ActiveViewContent != null) {
	                var viewContent = SD.Gui.WorkbenchSingleton.Workbench.ActiveViewContent as IGraphicsViewContent;
	                if (viewContent != null) {
	                    if (viewContent.DesignContext != null && viewContent.DesignContext.Services != null) {
	                        return ServiceContainerExtension.GetLockToggleCommand(viewContent.DesignContext.Services);
	                    }
	                }
        		}
            }
        	return null;
        }
        
        /// <summary>
        /// With groupItem true and a group member, the lock flag is read from the group's parent,
        /// so a member reports its group's lock state; in every other case item must be a
        /// DesignItem or the cast throws.
        /// </summary>
        public static bool IsItemLocked(object item, bool groupItem = false)
        {
        	if (groupItem && GroupHelper.IsGroupItem(item))
            {
                var groupDesignItem = GroupHelper.GetGroupParent(item);
                // A group member without a parent is reported as a null argument named after the
                // flag.
                if (groupDesignItem == null)
                	throw new ArgumentNullException("groupItem");
                
                return FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.GetIsLocked(((DesignItem)groupDesignItem).View);
            }
        	
            return FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.GetIsLocked(((DesignItem)item).View);
        }
        
        public bool CanLock
        {
            get { return LockState.CanLock(); }
        }
        
        public bool CanUnlock
        {
            get { return LockState.CanUnlock(); }
        }
        
        public void Lock()
        {
            ICollection<DesignItem> selectionItems;
            
            selectionItems = SelectionService.GetSelectedItems();

            // The selection is handed to the undo group, and the same items are changed below.
            var undoGroup = designContext.OpenGroup(StringParser.Parse("${res:XML.Toolbar.Layout.Lock}"), selectionItems);
            try {
                // Two ItemLockEdit entries, built with true before and false after the property
                // writes and the refresh, bracket the change inside the same open group.
                Transaction.Current.AddEdit(new ItemLockEdit(designContext, true));
                
                foreach (var designItem in selectionItems) {
                    designItem.SetValue(FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.IsLockedProperty, true);
                }

                // Runs once after every item has been set, not once per item.
                ItemLockEdit.RefreshItems(designContext);

                Transaction.Current.AddEdit(new ItemLockEdit(designContext, false));
                
                undoGroup.Commit();
            } catch {
                undoGroup.Abort();
                throw;
            }
        }
        
        public void Unlock()
        {
        	ICollection<DesignItem> selectionItems;
            
            // Unlike Lock, this reads GetAllSelectedItems rather than GetSelectedItems.
            selectionItems = SelectionService.GetAllSelectedItems();

            var undoGroup = designContext.OpenGroup(StringParser.Parse("${res:XML.Toolbar.Layout.Unlock}"), selectionItems);
            try {
                Transaction.Current.AddEdit(new ItemLockEdit(designContext, true));
                
                foreach (var designItem in selectionItems) {
                    designItem.SetValue(FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.IsLockedProperty, false);
                }

                ItemLockEdit.RefreshItems(designContext);

                Transaction.Current.AddEdit(new ItemLockEdit(designContext, false));
                
                undoGroup.Commit();
            } catch {
                undoGroup.Abort();
                throw;
            }
        }
    }
}
