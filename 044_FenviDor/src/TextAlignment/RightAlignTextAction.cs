/*
 * Right-aligns the text of the selected design items. Apply casts the context to DesignContext,
 * builds the action from its selected items and calls Execute4, which hands AlignItems to
 * RunIfSucceeded. AlignItems stops early if any affected element has no parent. Otherwise it
 * passes the items to TextBlockHelper with two delegates: one sets alignment and margins on each
 * item's TextBlocks, the other calls AlignRight on an IHandleTextOperation.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.WpfDesign;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Operations.Text;
using Torvoto.Presentation;
using Designer.Core;
using Services;

namespace TextLabelAlignment
{
    internal class RightAlignTextAction : DesignOperationBase
    {
        public static void Apply(object context, object parameter)
        {
            // A null context is rejected before the cast to DesignContext.
            if (context == null)
                throw new ArgumentNullException("context");

            (new RightAlignTextAction(TextBlockHelper.GetSelectedItems((DesignContext)context))).Execute4();
        }

        public static bool CanApply(object context, object parameter)
        {
            return TextBlockHelper.HasTextItems(context);
        }

        public RightAlignTextAction(ICollection<DesignItem> items)
            : base(items)
        {
        }

        public RightAlignTextAction(DesignItem item)
            : base(item)
        {
        }

        public override void Execute4()
        {
            RunIfSucceeded(AlignItems);
        }

        private bool AlignItems()
        {
            bool result;
            try
            {
                // If any affected element has no parent, the method returns true at once and no
                // item is aligned.
                foreach (var item in AffectedElements2())
                {
                    if (item.Parent == null)
                        return true;
                }

                result = TextBlockHelper.ApplyToTextItemsAny(AffectedElements2(), Context(), (DesignItem item, DesignContext _) => AlignTextBlocksRight(item),
                    (IHandleTextOperation op, DesignContext _) => op.AlignRight());
            }
            catch
            {
                // Any exception gives the same true result as the parentless case.
                result = true;
            }
            return result;
        }

        private static bool AlignTextBlocksRight(object op)
        {
            // Stays false unless at least one TextBlock's alignment or margin is changed.
            bool r = false;
            foreach (TextBlock item in TextBlockHelper.CollectTextBlocksOf(op))
            {
                if (item.HorizontalAlignment != HorizontalAlignment.Right)
                {
                    item.HorizontalAlignment = HorizontalAlignment.Right;
                    r = true;
                }

                var margin = item.Margin;
                if (!IsZeroMargin(margin))
                {
                    // Left and right are cleared while top and bottom are kept, so a margin of
                    // (5,2,8,3) becomes (0,2,0,3).
                    item.Margin = new Thickness(0, margin.Top, 0, margin.Bottom);
                    r = true;
                }
            }
            return r;
        }

        private static bool IsZeroMargin(Thickness value)
        {
            // Only the left and right sides are checked, because only those sides are reset.
            return (DoubleUtil.IsZero(value.Left) && DoubleUtil.IsZero(value.Right));
        }

        protected override string GetTitleKey()
        {
            return "${res:标签右对齐}";
        }
    }
}
