/*
 * Centers the text of selected design items horizontally as one design operation. RunForContext
 * builds the command from the context's selected items and runs Execute4. Execute4 hands the
 * affected elements to TextBlockHelper.ApplyToTextItemsAny, with ApplyCenteringTo and
 * AlignHorizontalCenter as the two callbacks. ApplyCenteringTo sets each collected text block to
 * centered alignment and clears its left and right margins, so no side margin shifts the centered
 * text.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.WpfDesign;
using Designer.Core;
using Services;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Operations.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace TextAlignmentPlugin
{
    /// <summary>
    /// 标签水平左右居中操作类。
    /// </summary>
    class CenterTextLabelsCommand : DesignOperationBase
    {
        public static void RunForContext(object context, object args)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            new CenterTextLabelsCommand(TextBlockHelper.GetSelectedItems((DesignContext)context)).Execute4();
        }
        public static bool CanHandle(object context, object args) => TextBlockHelper.HasTextItems(context);

        public CenterTextLabelsCommand(ICollection<DesignItem> items)
            : base(items) { }
        public CenterTextLabelsCommand(DesignItem item)
            : base(item) { }

        /// <summary>
        /// 执行标签水平左右居中操作。
        /// </summary>
        public override void Execute4()
        {
            RunIfSucceeded(() =>
            {
                try
                {
                    // If any affected element has no parent, the callback returns true before any
                    // text is changed.
                    foreach (var item in AffectedElements2())
                        if (item.Parent == null) return true;
                    // The result is true if any target handled by the callback changed, or if the
                    // callback handles no target.
                    return TextBlockHelper.ApplyToTextItemsAny(AffectedElements2(), Context(), (target, _) => ApplyCenteringTo(target), (t, _) => t.AlignHorizontalCenter());
                }
                catch { }
                return true;
            });
        }

        private static bool ApplyCenteringTo(object item)
        {
            var changed = false;
            foreach (var textBlock in TextBlockHelper.CollectTextBlocksOf(item))
            {
                if (textBlock.HorizontalAlignment != System.Windows.HorizontalAlignment.Center)
                {
                    textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    changed = true;
                }
                var margin = textBlock.Margin;
                // Only the left and right margins are checked. A margin of (5,2,3,4) becomes
                // (0,2,0,4) and counts as a change, while (0,2,0,4) is skipped.
                if (IsZeroThickness(margin))
                    continue;
                textBlock.Margin = new System.Windows.Thickness(0, margin.Top, 0, margin.Bottom);
                changed = true;
            }
            // This is false only when every collected block was already centered with zero side
            // margins, or when no block was collected.
            return changed;
        }

        private static bool IsZeroThickness(System.Windows.Thickness target) => DoubleUtil.IsZero(target.Left) && DoubleUtil.IsZero(target.Right);

        protected override string GetTitleKey()
        {
            return "${res:标签左右居中}";
        }
    }
}
