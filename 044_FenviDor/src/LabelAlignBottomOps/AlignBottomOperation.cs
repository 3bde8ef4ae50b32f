/*
 * Sets the selected text blocks to bottom vertical alignment and clears their top and bottom
 * margins, as an operation on the designer's selection. RunOnContext builds the operation from the
 * context's selected items and runs Execute4, and CanRun enables it only when the context holds
 * text items. Execute4 hands TextBlockHelper.ApplyToTextItemsAny two callbacks: AlignTextBlocks
 * for each item and AlignBottom for each operation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Operations.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Designer.Core;
using Services;

namespace LabelAlignBottomOps
{
    class AlignBottomOperation : DesignOperationBase {
        public static void RunOnContext(object context, object secondContext) {
            if (context == null)
                throw new ArgumentNullException("context");

            new AlignBottomOperation(TextBlockHelper.GetSelectedItems((DesignContext)context)).Execute4();
        }

        public static bool CanRun(object context, object secondContext) {
            return TextBlockHelper.HasTextItems(context);
        }

        public AlignBottomOperation(ICollection<DesignItem> collection) : base(collection) { }

        public AlignBottomOperation(DesignItem item) : base(item) { }

        public override void Execute4() {
            RunIfSucceeded(() =>
            {
                try {
                    foreach (var designItem in AffectedElements2()) {
                        // If any affected element has no parent, the lambda returns true at once
                        // and no element is aligned.
                        if (designItem.Parent == null) return true;
                    }

                    return TextBlockHelper.ApplyToTextItemsAny(AffectedElements2(), Context(), (item, context) => AlignTextBlocks(item),
                        (operation, context) => operation.AlignBottom());
                } catch {
                    return true;
                }
            });
        }

        /// <summary>
        /// Returns true when any block changed. For example, a block already at Bottom with margin
        /// (4,2,4,3) becomes (4,0,4,0), so the method still returns true.
        /// </summary>
        private static bool AlignTextBlocks(object designItem) {
            bool result = false;
            foreach (TextBlock textBlock in TextBlockHelper.CollectTextBlocksOf(designItem)) {
                if (textBlock.VerticalAlignment != VerticalAlignment.Bottom) {
                    textBlock.VerticalAlignment = VerticalAlignment.Bottom;
                    result = true;
                }
                var thickness = textBlock.Margin;
                // Blocks whose vertical margins HasZeroVerticalMargin reports as zero keep their
                // margin.
                if (TextBlockHelper.HasZeroVerticalMargin(thickness)) continue;
                textBlock.Margin = new Thickness(thickness.Left, 0, thickness.Right,
                    0);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns the resource key that supplies the operation's title.
        /// </summary>
        protected override string GetTitleKey() {
            return "${res:标签下对齐}";
        }
    }
}
