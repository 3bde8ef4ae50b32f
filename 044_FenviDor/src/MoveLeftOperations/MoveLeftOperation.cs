/*
 * Shifts the selected design items one unit to the left through the placement base class, which
 * calls GetPlacementOffset and records an undo step with UndoDescription. The static Execute and
 * CanExecute take an untyped context, so they can be bound as command handlers. The CurrentContext
 * variants feed them the active design surface.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using DesignOperations;
using PlacementOperations;

namespace MoveLeftOperations
{
    class MoveLeftOperation : PlacementOperation2
    {
        /// <summary>
        /// The context must be a DesignContext or the cast throws; parameter is ignored.
        /// </summary>
        public static void Execute(object context, object parameter)
        {
            if (context == null)
            {
                throw new System.ArgumentNullException("context");
            }
            
            AffectedElementsOperation operation = new MoveLeftOperation(((DesignContext)context).Services.GetContextMenuHandler().GetSelectedElements());
            operation.Apply();
        }
        /// <summary>
        /// Availability is taken from the clipboard handler's CanCut result for the same context.
        /// </summary>
        public static bool CanExecute(object context, object parameter)
        {
            if (context == null)
            {
                throw new System.ArgumentNullException("context");
            }
            return ((DesignContext)context).Services.GetClipboardHandler().CanCut();
        }

        /// <summary>
        /// Moves the selected elements of the active design surface one step to the left.
        /// </summary>
        public static void ExecuteOnCurrentContext()
        {
            // When no surface is active this passes null, and Execute throws
            // ArgumentNullException.
            MoveLeftOperation.Execute(ServiceManager.AppService.GetActiveDesignSurface(), null);
        }

        public static bool CanExecuteOnCurrentContext()
        {
            return MoveLeftOperation.CanExecute(ServiceManager.AppService.GetActiveDesignSurface(), null);
        }
        
        public MoveLeftOperation(ICollection<DesignItem> affectedElements)
            : base(affectedElements)
        {
        }
        
        public MoveLeftOperation(DesignItem affectedElement)
            : base(affectedElement)
        {
        }
        
        protected override string UndoDescription
        {
            get
            {
                // Resource-key form, resolved elsewhere to the undo text.
                return "${res:左移一格}";
            }
        }
        
        /// <summary>
        /// Constant regardless of information: every affected item gets offset (-1, 0), so an X of
        /// 10 is moved toward 9.
        /// </summary>
        protected override Vector GetPlacementOffset(PlacementInformation information)
        {
            return new Vector(-1,0);
        }
    }
}
