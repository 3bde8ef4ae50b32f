/*
 * Builds a left-alignment action from the design item and affected items that AlignmentService
 * supplies, then runs it. The base class does the moving and uses the horizontal-only offset
 * computed here.
 */
using System.Windows;
using ICSharpCode.WpfDesign;
using AlignmentBases;
using Behaviors;

namespace LeftAlignmentAction
{
    internal class AlignLeftAction:ItemAlignmentBase
    {
        public static void ApplyAlignLeft()
        {
            new AlignLeftAction(AlignmentService.GetDesignItem(), 
                AlignmentService.GetEffectedItems())
                .DoAction();
        }

        public AlignLeftAction(DesignItem item, System.Collections.Generic.ICollection<DesignItem> effectedItems) : base(item, effectedItems)
        {}
        protected override Vector CalculateOffset(Rect effactItemRect, Rect theItemRect)
        {
            // Only X changes: an effect rect at X=10 and an item rect at X=40 give the vector
            // (-30, 0).
            return new Vector(effactItemRect.X-theItemRect.X,0);
        }
        protected override string ActionName
        {
            get
            {
                return "${res:左对齐}";
            }
        }
    }
}
