/*
 * A project-tree leaf for one formula. Its edit and remove context-menu entries and a double-click
 * pass the formula's Id to the HMI.OpenFormula or HMI.RemoveFormula application service. The Id is
 * found by matching the node name, minus its first three characters, against the current project's
 * formula library.
 */
using System;
using System.Linq;
using Torvoto.Core;
using FenviDor.HMI.Formula;
using FenviDor.Services.Fs;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    internal class OpenFormulaNode : ProjectTreeNode
    {
        public OpenFormulaNode(string name)
        {
            ContextMenu.Add(new MenuNode()
                            {
                                Action = OpenFormula,
                                Caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Project.Formula.Edit}")
                            });
            ContextMenu.Add(new MenuNode()
                            {
                                Action = RemoveFormula,
                                Caption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Project.Formula.Remove}")
                            });
            Name = name;
            IconKey = "Icon.FenviDor.FormulaItem";
        }

        public override void DoubleClick()
        {
            base.DoubleClick();
            AppService.Invoke<FormulaInfo>("HMI.OpenFormula", GetFormulaIdByName()); 
        }

        private void OpenFormula()
        {
            AppService.Invoke<FormulaInfo>("HMI.OpenFormula", GetFormulaIdByName());      
        }

        private void RemoveFormula()
        {
            AppService.Invoke<bool>("HMI.RemoveFormula", GetFormulaIdByName());
        }

        /// <summary>
        /// Name must have at least three characters, or Substring throws. The rest is compared by
        /// exact, case-sensitive equality and the first match wins. With no match, Guid.Empty is
        /// returned and is still passed to the service.
        /// </summary>
        private Guid GetFormulaIdByName()
        {
            var id = Guid.Empty;
            var formula = FsProjectService.CurrentProject.FormulaLib.Formulas
                .FirstOrDefault(c => c.NormalInfo.Name == Name.Substring(3)); 
            if (formula != null)
            {
                id = formula.Id;
            }
            return id;
        }
    }
}
