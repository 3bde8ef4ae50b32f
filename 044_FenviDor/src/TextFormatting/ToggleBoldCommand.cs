/*
 * Sets or clears bold on the selected design items as one command. The static ApplyFormatting
 * builds the command from the context's current selection and runs it, while CanApply defers
 * entirely to TextFormatter. Execute passes the items, the context and the flag to
 * TextFormatter.SetBold inside the base class's grouped execution.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;

namespace TextFormatting
{
    /// <summary>
    /// 切换粗体文本内容命令
    /// </summary>
    internal class ToggleBoldCommand : DesignContextCommand
    {
        /// <summary>
        /// Fixed at construction; it decides both the formatting applied and the label.
        /// </summary>
        private readonly bool IsBold;

        public static void ApplyFormatting(object context, object value)
        {
            if (context == null)
            {
                throw new System.ArgumentNullException("context");
            }
            // The context is expected to be a DesignContext, and value must be a boxed bool or the
            // cast below throws.
            var contextForParam = context as DesignContext;
            var selectionService = (ItemSelectionService)ServiceContainerExtension.GetItemSelectionService(contextForParam.Services);
            new ToggleBoldCommand(selectionService.GetSelectedItems(), (bool)value).Execute();
        }

        public static bool CanApply(object context, object value)
        {
            return TextFormatter.CanFormat(context);
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="items">设计的目标集合</param>
        /// <param name="isBold">是否为粗体</param>
        public ToggleBoldCommand(ICollection<DesignItem> items, bool isBold) : base(items)
        { 
            IsBold = isBold;
        }

        /// <summary>
        /// 执行
        /// </summary>
        public override void Execute()
        {
            ExecuteGrouped(() =>
            {
                // GetItems and GetContext come from the base class, which received the items
                // collection in the constructor.
                TextFormatter.SetBold(GetItems(), GetContext(), IsBold);
            });
        }

        /// <summary>
        /// One resource key names the bolding action and the other the removal of bold, chosen by
        /// IsBold.
        /// </summary>
        protected override string Label
        {
            get
            {
                if (IsBold)
                {
                    return "${res:加粗}";
                }
                else
                {
                    return "${res:取消加粗}";
                }
            }
        }
    }
}
