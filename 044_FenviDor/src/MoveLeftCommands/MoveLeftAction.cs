/*
 * Moves the selected design items one unit left as a placement action. ExecuteLeft casts the
 * context to DesignContext, gets the selection from the keyboard handler and runs a new action on
 * it. CanExecuteLeft enables the command only when the selection lock tracker reports unlocked
 * items, and the OnActiveView variants pass the active graphics view's context.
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

namespace MoveLeftCommands
{
    class MoveLeftAction : PlacementAction
    {
        public static void ExecuteLeft(object context, object parameter)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // A context that is not a DesignContext makes this cast throw InvalidCastException.
            var services = ((DesignContext)context).Services;
            new MoveLeftAction(ServiceContainerExtension.GetKeyboardHandler(services).GetSelectedItems()).Run();
        }

        public static bool CanExecuteLeft(object context, object parameter)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            var services = ((DesignContext)context).Services;
            // The result comes from the lock tracker alone, not from the selection that
            // ExecuteLeft moves.
            return ServiceContainerExtension.GetSelectionLockTracker(services).HasUnlocked();
        }

        //左移一格
        public static void ExecuteLeftOnActiveView()
        {
            // A null active context reaches the check in ExecuteLeft and throws
            // ArgumentNullException.
            ExecuteLeft(ActiveGraphicsViewHelper.GetActiveDesignContext(), null);
        }

        /// <summary>
        /// 左移一格
        /// </summary>
        public static bool CanExecuteLeftOnActiveView()
        {
            return CanExecuteLeft(ActiveGraphicsViewHelper.GetActiveDesignContext(), null);
        }

        public MoveLeftAction(ICollection<DesignItem> collection)
            : base(collection)
        {
        }

        public MoveLeftAction(DesignItem item)
            : base(item)
        {
        }

        protected override string DisplayName
        {
            get
            {
                // A resource reference that is resolved to the text shown for this action.
                return "${res:左移一格}";
            }
        }

        protected override Vector GetPlacementOffset(PlacementInformation info)
        {
            // The same offset for every item: x minus 1, y unchanged, which moves one unit left;
            // the info argument is not used.
            return new Vector(-1, 0);
        }
    }
}
