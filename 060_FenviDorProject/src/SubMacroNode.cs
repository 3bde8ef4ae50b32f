/*
 * Branch that lists sub-macros. BuildNodes clears it, adds a node for creating a sub-macro first,
 * then adds one item per MacroInfo ordered by Name.
 */
using System.Collections.Generic;
using System.Linq;
using Torvoto.Core;
using FenviDor.Hmi.Macro;
using FenviDor.Macro;
using FenviDor.Services.Fs;

namespace FenviDor.Project
{
    public class SubMacroNode : ProjectTreeNode
    {
        private readonly IEnumerable<MacroInfo> _subMacros;
        
        public SubMacroNode(IEnumerable<MacroInfo> subMacros)
        {
            IconKey = "Icon.FenviDor.Macro";
            Name = StringParser.Parse("${res:SubMacro}");

            _subMacros = subMacros;
        }

        public void BuildNodes()
        {
            ClearChildren();

            AddChild(new CreateMacroNode(MacroType.SubMacro));

            // The stored sequence is enumerated here on each rebuild, not when the node is
            // constructed.
            foreach (var info in _subMacros.OrderBy(t => t.Name))
            {
                AddChild(new MacroItemNode(info));
            }
        }
    }
}
