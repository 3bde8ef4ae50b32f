/*
 * Tree entry for creating a new formula, offered two ways: a double-click and a context-menu item.
 * Both invoke the "HMI.CreateFormula" command typed as FormulaInfo.
 */
using Torvoto.Core;
using FenviDor.HMI.Formula;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    /// <summary>
    /// 新建公式节点
    /// </summary>
    internal class CreateFormulaNode : ProjectTreeNode
    {
        #region 构造函数

        public CreateFormulaNode(string name)
        {
            // The menu caption is localized here. Its action is the private CreateFormula method,
            // which issues the same command as DoubleClick but skips the base double-click
            // handling.
            ContextMenu.Add(new MenuNode
                {
                    Action = CreateFormula,
                    Caption = StringParser.Parse("${res:FenviDor.Project.Formula.Create}")
                });

            Name = name;
            IconKey = "Icon.FenviDor.CreateFormula";
        }

        #endregion

        #region 方法

        /// <summary>
        /// 新建公式
        /// </summary>
        public override void DoubleClick()
        {
            base.DoubleClick();

            AppService.Invoke<FormulaInfo>("HMI.CreateFormula");
        }

        /// <summary>
        /// 新建表达式
        /// </summary>
        private void CreateFormula()
        {
            AppService.Invoke<FormulaInfo>("HMI.CreateFormula");
        }

        #endregion
    }
}
