/*
 * Right-aligns the text inside the selected designer items as a single grouped operation. A
 * command handler builds the action from the DesignContext selection. Execute4 then passes the
 * affected items to TextBlockHelper.ApplyToTextItems with two callbacks: one resets each
 * TextBlock's horizontal alignment and margin, and the other calls MoveRight.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Operations.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ICSharpCode.WpfDesign;
using Designer.Core;
using Services;

namespace TextAlignRightTools
{
    internal class AlignTextRightAction : DesignOperationBase
    {
        /// <summary>
        /// The parameter argument is unused, and a context that is not a DesignContext fails the
        /// cast.
        /// </summary>
        public static void ExecuteRightAlign(object context, object parameter)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            new AlignTextRightAction(TextBlockHelper.GetSelectedItems((DesignContext)context)).Execute4();
        }

        public static bool CanExecuteRightAlign(object context, object parameter)
        {
            return TextBlockHelper.HasTextItems(context);
        }

        public AlignTextRightAction(ICollection<DesignItem> items) : base(items)
        { }
        public AlignTextRightAction(DesignItem d) : base(d)
        {

        }

        protected override string GetTitleKey()
        {
            return "${res:标签右移}";
        }

        public override void Execute4()
        {
            RunInGroup(() =>
            {
                try
                {
                    // A single item without a parent returns from the group body, so no item in
                    // the batch is changed.
                    foreach (DesignItem item in AffectedElements2())
                    {
                        if (item.Parent == null)
                        {
                            return;
                        }
                    }
                    // The empty catch below discards any exception thrown here.
                    TextBlockHelper.ApplyToTextItems(AffectedElements2(), Context(), (item, context) => CalcX(item), (operation, context) => { operation.MoveRight(); });
                }
                catch { }
            });
        }


        private static void CalcX(Object item)
        {
            var textBlocks = TextBlockHelper.CollectTextBlocksOf(item).ToList();
            foreach (TextBlock textBlock in textBlocks)
            {
                var view = (FrameworkElement)((DesignItem)item).View;
                // The helper receives the block's current alignment and margin, its ActualWidth
                // and the item's view ActualWidth, and returns the new margin in Item1 and the new
                // alignment in Item2.
                var calc = TextBlockHelper.NudgeHorizontalMarginBack(textBlock.HorizontalAlignment, textBlock.Margin, textBlock.ActualWidth, view.ActualWidth);
                textBlock.HorizontalAlignment = calc.Item2;
                textBlock.Margin = calc.Item1;
            }
        }
    }
}
