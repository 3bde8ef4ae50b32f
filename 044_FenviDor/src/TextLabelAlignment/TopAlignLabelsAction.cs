/*
 * Sets each text block found in the selected design items to top vertical alignment and clears its
 * top and bottom margins. The static command handlers build an action from the current selection
 * and call Execute4, which passes AlignLabels to RunIfSucceeded. AlignLabels gives the affected
 * elements and context to a helper along with two delegates: one edits an item's text blocks
 * directly, the other calls AlignTop on an operation object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Operations.Text;
using Designer.Core;
using Services;

namespace TextLabelAlignment
{
    /// <summary>
    /// 文本顶端对齐。
    /// </summary>
    internal class TopAlignLabelsAction : DesignOperationBase
    {
        #region 公共静态方法

        /// <summary>
        /// 对设计上下文中的元素执行标签上对齐。
        /// </summary>
        /// <param name="context">设计上下文。</param>
        /// <param name="parameter">命令参数。</param>
        public static void ExecuteLabelAlignTop(object context, object parameter)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // A context that is not a DesignContext makes this cast throw InvalidCastException.
            new TopAlignLabelsAction(TextBlockHelper.GetSelectedItems((DesignContext)context)).Execute4();
        }

        /// <summary>
        /// 判断是否可以执行标签上对齐。
        /// </summary>
        /// <param name="context">设计上下文。</param>
        /// <param name="parameter">命令参数。</param>
        /// <returns>可以执行时返回 true。</returns>
        public static bool CanExecuteLabelAlignTop(object context, object parameter)
        {
            // Null is not checked here; the context goes to the helper as it is.
            return TextBlockHelper.HasTextItems(context);
        }

        #endregion

        #region 公共构造函数

        /// <summary>
        /// 初始化 <see cref="TopAlignLabelsAction"/> 类的新实例。
        /// </summary>
        /// <param name="elements">设计器元素集合。</param>
        public TopAlignLabelsAction(ICollection<DesignItem> elements)
            : base(elements)
        {

        }

        /// <summary>
        /// 初始化 <see cref="TopAlignLabelsAction"/> 类的新实例。
        /// </summary>
        /// <param name="element">设计器元素。</param>
        public TopAlignLabelsAction(DesignItem element)
            : base(element)
        {

        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 执行操作。
        /// </summary>
        public override void Execute4()
        {
            RunIfSucceeded(new Func<bool>(AlignLabels));
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 对齐所有受影响元素中的文本。
        /// </summary>
        /// <returns>操作结果。</returns>
        private bool AlignLabels()
        {
            try
            {
                // Any affected element without a parent ends the pass with true before any text is
                // touched.
                foreach (var element in AffectedElements2())
                {
                    if (element.Parent == null)
                        return true;
                }

                return TextBlockHelper.ApplyToTextItemsAny(
                    AffectedElements2(),
                    Context(),
                    (item, context) => AlignTextBlocksTop(item),
                    (operation, context) => operation.AlignTop());
            }
            catch
            {
                // Any exception is swallowed and reported as true.
                return true;
            }
        }

        /// <summary>
        /// 将元素中的文本块顶端对齐。
        /// </summary>
        /// <param name="item">设计器元素。</param>
        /// <returns>有文本块被修改时返回 true。</returns>
        private static bool AlignTextBlocksTop(DesignItem item)
        {
            var changed = false;

            foreach (TextBlock textBlock in TextBlockHelper.CollectTextBlocksOf(item))
            {
                // Alignment and margin are checked separately, so either one alone can mark the
                // item changed.
                if (textBlock.VerticalAlignment != VerticalAlignment.Top)
                {
                    textBlock.VerticalAlignment = VerticalAlignment.Top;
                    changed = true;
                }

                var margin = textBlock.Margin;
                // Only top and bottom are tested; left and right margins are kept whatever they
                // are.
                if (IsZeroMargin(margin))
                    continue;

                // For example, a margin of 4,6,4,2 becomes 4,0,4,0 and the item counts as changed;
                // a top-aligned block already at 4,0,4,0 leaves changed false.
                textBlock.Margin = new Thickness(margin.Left, 0d, margin.Right, 0d);
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// 判断上下边距是否为零。
        /// </summary>
        /// <param name="margin">边距。</param>
        /// <returns>上下边距均为零时返回 true。</returns>
        private static bool IsZeroMargin(Thickness margin)
        {
            return DoubleUtil.IsZero(margin.Top) && DoubleUtil.IsZero(margin.Bottom);
        }

        #endregion

        #region 保护方法

        /// <summary>
        /// 获取名称。
        /// </summary>
        protected override string GetTitleKey()
        {
            // Resource key for the operation's title.
            return "${res:标签上对齐}";
        }

        #endregion
    }
}
