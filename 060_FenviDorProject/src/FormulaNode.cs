/*
 * Shows the project's formula library as a tree branch. The first child is a create entry,
 * followed by one open entry per formula, ordered by Index. While attached, the node listens to
 * the library's property and child change events. Either event rebuilds the whole child list, so
 * children are discarded and recreated rather than updated in place.
 */
namespace FenviDor.Project
{
	using System.ComponentModel;
    using System.Linq;
    using ICSharpCode.Core;
    using Torvoto;
    using Torvoto.Core;
    using Torvoto.Infrastructure;
    using FenviDor.HMI.Formula;
    using FenviDor.Services.Fs;
    using FenviDor.Hmi.Services;
    using IParent = Torvoto.Core.IParent;
    using StringParser = FenviDor.Services.Fs.StringParser;

    public class FormulaNode : TreeNode
    {
        public FormulaNode()
        {
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.Formula";
            Name = StringParser.Parse ("${res:FenviDor.Project.Formula.Name}");

            // The handlers attach to this instance, captured once here, while BuildNodes reads the
            // library from the current project on every call.
            FormulaLibInfo = FsProjectService.CurrentProject.FormulaLib;
        }

        public FormulaLibInfo FormulaLibInfo { get; private set; }

        public override void OnAttached(IParent parent)
        {
            base.OnAttached(parent);
            // These subscriptions pair with the removals in OnDetached, so a detached node stops
            // rebuilding on library changes.
            FormulaLibInfo.PropertyChanged += FormulaLibInfo_PropertyChanged;
            FormulaLibInfo.ChildChanged += FormulaLibInfo_ChildChanged;
        }

        private void FormulaLibInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BuildNodes();
        }

        private void FormulaLibInfo_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            BuildNodes();
        }

        public override void OnDetached(IParent parent)
        {
            base.OnDetached(parent);
            FormulaLibInfo.PropertyChanged -= FormulaLibInfo_PropertyChanged;
            FormulaLibInfo.ChildChanged -= FormulaLibInfo_ChildChanged;
        }

        public void BuildNodes()
        {
            // Clearing first keeps repeated rebuilds from stacking duplicate entries.
            ClearChildren();
            AddChild(new CreateFormulaNode(StringParser.Parse("${res:FenviDor.Project.Formula.Create}")));

            if (FsProjectService.CurrentProject.FormulaLib != null)
            {
                var formulas = FsProjectService.CurrentProject.FormulaLib.Formulas.ToList();

                if (formulas != null && formulas.Count > 0)
                {
                    // OrderBy is a stable sort, so formulas with equal Index keep their library
                    // order.
                    formulas = formulas.OrderBy(x => x.Index).ToList();
                }

                foreach (var item in formulas)
                {
                    // Each child is named after its formula with an RP_ prefix; for example, a
                    // formula named Mix gives RP_Mix.
                    AddChild(new OpenFormulaNode("RP_" + item.NormalInfo.Name));
                }
            }
        }
    }
}
