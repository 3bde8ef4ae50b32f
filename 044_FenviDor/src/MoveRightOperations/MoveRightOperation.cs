/*
 * Shifts the selected design items one unit to the right through the placement base class, which
 * calls GetPlacementOffset and records an undo step with UndoDescription. The static Execute and
 * CanExecute accept an untyped context so they can serve as command handlers. The CurrentContext
 * variants pass them the active design surface.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using DesignOperations;
using PlacementOperations;

namespace MoveRightOperations
{
    class MoveRightOperation : PlacementOperation2
    {
        /// <summary>
        /// Throws InvalidCastException unless context is a DesignContext; parameter is unused.
        /// </summary>
        public static void Execute(object context, object parameter)
        {
            if (context == null)
            {
                throw new System.ArgumentNullException("context");
            }
            
            AffectedElementsOperation operation = new MoveRightOperation(((DesignContext)context).Services.GetContextMenuHandler().GetSelectedElements());
            operation.Apply();
        }
        /// <summary>
        /// Availability reuses the clipboard handler's CanCut answer for this context.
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
        /// Moves the selected elements of the active design surface one step to the right.
        /// </summary>
        public static void ExecuteOnCurrentContext()
        {
            // A null active surface reaches Execute as null and raises ArgumentNullException.
            MoveRightOperation.Execute(ServiceManager.AppService.GetActiveDesignSurface(), null);
        }

        public static bool CanExecuteOnCurrentContext()
        {
            return MoveRightOperation.CanExecute(ServiceManager.AppService.GetActiveDesignSurface(), null);
        }
        
        public MoveRightOperation(ICollection<DesignItem> affectedElements)
            : base(affectedElements)
        {
        }
        
        public MoveRightOperation(DesignItem affectedElement)
            : base(affectedElement)
        {
        }
        
        protected override string UndoDescription
        {
            get
            {
                // Resource-key form of the undo text.
                return "${res:右移一格}";
            }
        }
        
        /// <summary>
        /// Fixed (1, 0) whatever information holds, so an X of 10 is moved toward 11.
        /// </summary>
        protected override Vector GetPlacementOffset(PlacementInformation information)
        {
            return new Vector(1,0);
        }
    }
}
