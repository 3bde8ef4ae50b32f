/*
 * Nudges the unlocked design items of the active design context one unit left. It builds a
 * MoveLeftCommand over them and calls the inherited Execute4. The static CanExecute methods check
 * the same context's core service through HasUnlocked. The overrides supply OffsetPlacementBase
 * with the per-item offset and the title key.
 */
using ICSharpCode.WpfDesign;
using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.GraphicsDesigner;
using OffsetPlacement;

namespace Nudge.Left
{
    class MoveLeftCommand : OffsetPlacementBase
    {
        public static void ExecuteNudge()
        {
            ExecuteOnContext(ActiveGraphicsViewHelper.GetActiveDesignContext(), null);
        }

        public static void ExecuteOnContext(object context, object parameters)
        {
            // A null context throws, and any object that is not a DesignContext fails at the cast.
            if (context == null)
                throw new ArgumentNullException("context");
            ICollection<DesignItem> items =
                ServiceContainerExtension.GetRootService(((DesignContext)context).Services)
                .GetUnlockedItems();
            new MoveLeftCommand(items).Execute4();
        }

        public static bool CanExecuteOnContext(object context, object parameters)
        {
            // CanExecuteNudge reaches this check too, so it throws instead of returning false when
            // there is no active design context.
            if (context == null)
                throw new ArgumentNullException("context");
            var selectionService = ServiceContainerExtension.GetCoreService(((DesignContext)context).Services);
            return selectionService.HasUnlocked();
        }

        public static bool CanExecuteNudge()
        {
            return CanExecuteOnContext(ActiveGraphicsViewHelper.GetActiveDesignContext(), null);
        }

        protected override string GetTitleKey()
        {
            return "${res:左移一格}";
        }

        protected override Vector ComputeOffset(PlacementInformation p)
        {
            // Negative X moves left, and p is ignored, so every item shifts by the same single
            // unit.
            return new Vector(-1, 0);
        }

        public MoveLeftCommand(ICollection<DesignItem> items) : base(items)
        {
        }

        public MoveLeftCommand(DesignItem item) : base(item)
        {
        }
    }
}
