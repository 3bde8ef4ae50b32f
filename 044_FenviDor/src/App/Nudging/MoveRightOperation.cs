/*
 * Moves the unlocked design items of a design context one unit to the right, with a fixed (1, 0)
 * offset supplied to OffsetPlacementBase. The availability check and the run step both cast the
 * object context to DesignContext and throw ArgumentNullException on null. The ActiveView pair
 * resolves the active design context first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using OffsetPlacement;

namespace App.Nudging
{
    /// <summary>
    /// 右移一格。
    /// </summary>
    class MoveRightOperation : OffsetPlacementBase
    {

        public static void RunMoveRight(object context, object userData)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            // The operation is built over the root service's unlocked items and then run through
            // Execute4.
            new MoveRightOperation(((DesignContext)context).Services.GetRootService().GetUnlockedItems()).Execute4();
        }

        public static bool CanMoveRight(object context, object userData)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            // Enablement depends only on the core service reporting unlocked items; userData is
            // ignored.
            return ((DesignContext)context).Services.GetCoreService().HasUnlocked();
        }

        public static void MoveRightOnActiveView()
        {
            RunMoveRight(ActiveGraphicsViewHelper.GetActiveDesignContext(), null);
        }

        public static bool CanMoveRightOnActiveView()
        {
            return CanMoveRight(ActiveGraphicsViewHelper.GetActiveDesignContext(), null);
        }

        public MoveRightOperation(ICollection<DesignItem> affectedElement)
            : base(affectedElement)
        {

        }

        public MoveRightOperation(DesignItem affectedElement)
            : base(affectedElement)
        {

        }

        #region util

        protected override string GetTitleKey()
        {
            return "${res:右移一格}";
        }

        protected override Vector ComputeOffset(PlacementInformation info)
        {
            // The offset is the same for every item: one unit along +X, none along Y.
            return new Vector(1, 0);
        }

        #endregion
    }
}
