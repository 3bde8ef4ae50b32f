/*
 * Tree entry that opens the macro editor for a new macro of the type fixed at construction, for
 * example CommonMacro when the common-macro group creates it.
 */
using Torvoto.Core;
using FenviDor.Hmi.Macro;
using ICSharpCode.Core;
namespace FenviDor.Project
{
    /// <summary>
    /// 新建宏节点
    /// </summary>
    internal class CreateMacroNode : ProjectTreeNode
    {
        #region 字段

        private readonly MacroType _macroType;

        #endregion

        #region 构造函数

        public CreateMacroNode(MacroType macroType)
        {
            Name = string.Format("{0}", StringParser.Parse("${res:FenviDor.ProjectBrower.CreateMacro}"));
            IconKey = "Icon.FenviDor.CreateMacro";

            _macroType = macroType;
        }

        #endregion

        #region 方法

        /// <summary>
        /// 打开宏编辑窗口
        /// </summary>
        public override void DoubleClick()
        {
            base.DoubleClick();
            // The true argument and the stored macro type are passed unchanged to the
            // OpenMacroLibEditMode command.
            AppService.Invoke("OpenMacroLibEditMode", true, _macroType);
        }
        #endregion
    }
}
