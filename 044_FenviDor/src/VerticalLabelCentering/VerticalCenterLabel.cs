/*
 * Centers the labels of the selected design items vertically while keeping their horizontal
 * placement. The static execute/can-execute pair builds the operation from the DesignContext
 * selection, and Execute4 passes TryAlignVerticalCenter to RunIfSucceeded, which receives the
 * boolean it returns. The item callback fixes each text block's vertical alignment and its top and
 * bottom margins, and reports whether anything changed. The operation callback calls
 * AlignVerticalCenter.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using Designer.Core;
using Services;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Operations.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace VerticalLabelCentering
{
    /// <summary>
    /// Centers the labels of the selected items vertically.
    /// </summary>
    internal class VerticalCenterLabel : DesignOperationBase
    {
        #region operation implementation

        public static void ExecuteLabelAlignVCenter(object context, object parameter)
        {
            if (context == null) throw new ArgumentNullException("context");
            new VerticalCenterLabel(TextBlockHelper.GetSelectedItems((DesignContext) context)).Execute4();
        }

        public static bool CanExecuteLabelAlignVCenter(object context, object parameter)
        {
            return TextBlockHelper.HasTextItems(context);
        }

        public VerticalCenterLabel(ICollection<DesignItem> items) : base(items)
        {
        }

        public VerticalCenterLabel(DesignItem item) : base(item)
        {
        }

        public override void Execute4()
        {
            RunIfSucceeded(new Func<bool>(TryAlignVerticalCenter));
        }

        private bool TryAlignVerticalCenter()
        {
            try
            {
                // If any affected element has no parent, the method returns true before any item
                // is touched. The catch below also returns true on any exception.
                foreach (var designItem in AffectedElements2())
                {
                    if (designItem.Parent == null)
                    {
                        return true;
                    }
                }

                // The value from ApplyToTextItemsAny becomes this method's result, so this call is
                // the only way false can reach RunIfSucceeded.
                return TextBlockHelper.ApplyToTextItemsAny(
                    AffectedElements2(),
                    Context(),
                    (item, context) => CenterTextBlocksVertically(item),
                    (operation, context) => operation.AlignVerticalCenter());
            }
            catch
            {
                return true;
            }
        }

        #endregion

        private static bool CenterTextBlocksVertically(DesignItem item)
        {
            // Stays false only when there are no blocks, or when every block already has Center
            // vertical alignment and a zero top and bottom margin.
            var result = false;
            foreach (TextBlock block in TextBlockHelper.CollectTextBlocksOf(item))
            {
                //将所有块，可视化的居中方式进行修改
                if (block.VerticalAlignment != VerticalAlignment.Center)
                {
                    block.VerticalAlignment = VerticalAlignment.Center;
                    result = true;
                }

                var margin = block.Margin;
                if (IsVerticalMarginZero(margin))
                {
                    continue;
                }

                // Left and right margins are kept so horizontal placement is untouched. For
                // example, a margin of (4,3,4,2) becomes (4,0,4,0) and result is set to true.
                block.Margin = new Thickness(margin.Left, 0d, margin.Right, 0d);
                result = true;
            }

            return result;
        }

        private static bool IsVerticalMarginZero(Thickness margin)
        {
            // Only Top and Bottom are tested, so nonzero Left or Right margins still count as zero
            // here and are left as they are.
            return DoubleUtil.IsZero(margin.Top) && DoubleUtil.IsZero(margin.Bottom);
        }

        protected override string GetTitleKey()
        {
            return "${res:标签上下居中}";
        }
    }
}
