/*
 * Centers the selected design items vertically within the height of the design context's root
 * item. ApplyAlignVerticalCenter gets the selection from AlignmentService and runs the action. The
 * base class calls CalculateOffset for each designed item.
 */
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using AlignmentCore;
using Behaviors;
using GeometryHelpers;
using FenviDor.GraphicsDesigner;

namespace VerticalCenterAlignmentAction
{
    internal class AlignVerticalCenterAction: ItemsAlignmentBase
    {
        public static void ApplyAlignVerticalCenter()
        {
            new AlignVerticalCenterAction(AlignmentService.GetSelectedItems()).DoAction();
        }
        public AlignVerticalCenterAction(ICollection<DesignItem> items) : base(items)
        {}
        public AlignVerticalCenterAction(DesignItem item) : base(item)
        {}
        protected override Vector CalculateOffset()
        {
            // The bounds are relative, so rect.Y is measured in the same space as the root height.
            var rect = BoundsAccessor.GetRelativeRect(DesignedItem);
            var panelHeight =
                DesignItemExtension.GetHeight(GetDesignContext().RootItem);
            // For root height 600 and an item 100 high at Y=50, (600-100)/2-50 gives 200, which
            // would put the item's top at 250.
            return new Vector(0,(panelHeight-rect.Height)/2-rect.Y);
        }

        protected override string ActionName
        {
            get { return "${res:垂直居中}"; }
        }
    }
}
