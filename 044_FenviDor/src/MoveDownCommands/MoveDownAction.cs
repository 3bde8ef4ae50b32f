/*
 * Moves the selected design items one unit down as a placement action. The static entry points
 * take a design context, read the selection through the keyboard handler and run a new action on
 * it. Commands are enabled when the selection lock tracker reports unlocked items, and the
 * ActiveView variants use the active graphics view's context.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.GraphicsDesigner;
using PlacementActions;

namespace MoveDownCommands
{
    class MoveDownAction : PlacementAction
    {
        public static void ExecuteDown(object context, object parameter)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // The context must be a DesignContext, or the cast throws InvalidCastException.
            var services = ((DesignContext)context).Services;
            new MoveDownAction(ServiceContainerExtension.GetKeyboardHandler(services).GetSelectedItems()).Run();
        }

        public static bool CanExecuteDown(object context, object parameter)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            var services = ((DesignContext)context).Services;
            // Enabled only when the lock tracker reports at least one unlocked item.
            return ServiceContainerExtension.GetSelectionLockTracker(services).HasUnlocked();
        }

        //下移一格
        public static void ExecuteOnActiveView()
        {
            // If no design context is active and the helper returns null, ExecuteDown throws
            // ArgumentNullException.
            ExecuteDown(ActiveGraphicsViewHelper.GetActiveDesignContext(), null);
        }

        /// <summary>
        /// 下移一格
        /// </summary>
        public static bool CanExecuteOnActiveView()
        {
            return CanExecuteDown(ActiveGraphicsViewHelper.GetActiveDesignContext(), null);
        }

        public MoveDownAction(ICollection<DesignItem> collection)
            : base(collection)
        {
        }

        public MoveDownAction(DesignItem item)
            : base(item)
        {
        }

        protected override string DisplayName
        {
            // A resource reference resolved to the text shown for this action.
            get { return "${res:下移一格}"; }
        }

        protected override Vector GetPlacementOffset(PlacementInformation info)
        {
            // The same offset for every item: x unchanged, y plus 1, which moves one unit down on
            // screen because WPF y grows downward.
            return new Vector(0, 1);
        }
    }
}
