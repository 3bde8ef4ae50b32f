/*
 * Groups the common macros in the project tree. It keeps the macro sequence passed in and, each
 * time BuildNodes is called, refills its children from that sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Torvoto.Core;
using FenviDor.Hmi.Macro;
using FenviDor.Macro;
using FenviDor.Services.Fs;

namespace FenviDor.Project
{
    public class CommonMacroNode : ProjectTreeNode
    {
        #region 字段

        private readonly IEnumerable<MacroInfo> _commonMacros;

        #endregion

        #region 构造函数

        public CommonMacroNode(IEnumerable<MacroInfo> commonMacros)
        {
            IconKey = "Icon.FenviDor.Macro";
            Name = global::FenviDor.Services.Fs.StringParser.Parse("${res:CommonMacro}");

            _commonMacros = commonMacros;
        }

        #endregion

        #region 方法

        public void BuildNodes()
        {
            // Clearing first lets BuildNodes run repeatedly without duplicating children. The
            // create entry always comes first, followed by one item per macro sorted by name, and
            // the held sequence is enumerated again on each call.
            ClearChildren();

            // 新建
            AddChild(new CreateMacroNode(MacroType.CommonMacro));

            foreach (var node in _commonMacros.OrderBy(t => t.Name))
            {
                AddChild(new MacroItemNode(node));
            }
        }

        #endregion
    }
}
