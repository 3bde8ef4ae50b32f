/*
 * Moves the unlocked design items of a design context up by one unit, using a fixed offset of (0,
 * -1) that OffsetPlacementBase receives. Run and Can take the context as object, so they fit
 * command-handler signatures; the ActiveView variants look up the active design context and pass
 * it in with null user data.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using OffsetPlacement;

namespace App.Arranging
{
    /// <summary>
    /// 上移一格。
    /// </summary>
    class MoveUpOperation : OffsetPlacementBase
    {

        public static void RunMoveUp(object context, object userData)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            // Works on the items that GetUnlockedItems returns; a context that is not a
            // DesignContext makes the cast throw.
            new MoveUpOperation(((DesignContext)context).Services.GetRootService().GetUnlockedItems()).Execute4();
        }

        public static bool CanMoveUp(object context, object userData)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            return ((DesignContext)context).Services.GetCoreService().HasUnlocked();
        }

        public static void MoveUpOnActiveView()
        {
            RunMoveUp(ActiveGraphicsViewHelper.GetActiveDesignContext(), null);
        }

        public static bool CanMoveUpOnActiveView()
        {
            return CanMoveUp(ActiveGraphicsViewHelper.GetActiveDesignContext(), null);
        }

        public MoveUpOperation(ICollection<DesignItem> affectedElement)
            : base(affectedElement)
        {

        }

        public MoveUpOperation(DesignItem affectedElement)
            : base(affectedElement)
        {

        }

        #region util

        protected override string GetTitleKey()
        {
            return "${res:上移一格}";
        }

        protected override Vector ComputeOffset(PlacementInformation info)
        {
            // WPF's y axis grows downward, so -1 on Y means one unit up; info is ignored.
            return new Vector(0, -1);
        }

        #endregion
    }
}
