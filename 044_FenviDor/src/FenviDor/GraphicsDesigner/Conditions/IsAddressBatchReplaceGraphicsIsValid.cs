/*
 * Reports whether the current designer selection contains at least one switch, numeric-char or
 * single-selector graphic, looking inside groups at any depth. IsValid maps the selected items,
 * minus the root, to graphics and resets the shared list; ProcessGraphics then fills it, and the
 * result is simply whether the list is non-empty. Any exception makes the condition false.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Conditions
{
    /// <summary>
    /// 图层中图形的地址是否有效。
    /// </summary>
    public class IsAddressBatchReplaceGraphicsIsValid : IConditionEvaluator
    {
        /// <summary>
        /// Shared by IsValid and ProcessGraphics; it must be created before ProcessGraphics runs.
        /// </summary>
        private List<IGraphic> _bitOr_allGraphics;

        /// <summary>
        /// 指定图形是否满足指定的条件。
        /// </summary>
        /// <param name="owner">取决于系统上下文的对象。<see cref="ICSharpCode.Core.AddInTreeNode.BuildChildItem(string,object,ICSharpCode.Core.IConditionEvaluator)"/></param>
        /// <param name="condition">条件</param>
        /// <returns>若满足条件，则返回true，否则返回false。</returns>
        public bool IsValid(object owner, Condition condition)
        {
            try
            {
                var context = ActiveGraphicsViewHelper.GetActiveDesignContext();
                context.Services.GetRootService().GetUnlockedItems();
                var provider = context.Services.GetGraphicsProvider();
                // Items the provider does not map to an IGraphic drop out here.
                var graphics = context.Services.Selection.SelectedItems.ExceptRootItem().ToArray()
                    .Select(item => provider.GetGraphic(item))
                    .OfType<IGraphic>()
                    .OrderBy(x=>x.ZIndex)
                    .ToArray();
                // An empty selection answers false without building the list.
                if (graphics.Length == 0)
                {
                    return false;
                }
                else
                {
                    // A new list per evaluation keeps earlier selections from carrying over.
                    _bitOr_allGraphics = new List<IGraphic>();

                    ProcessGraphics(graphics);
                    if (_bitOr_allGraphics.Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds only the three listed kinds and skips all others. For example, a group holding one
        /// switch and one other shape adds a single entry, so IsValid returns true.
        /// </summary>
        public void ProcessGraphics(IEnumerable<object> graphics)
        {
            foreach (var graphic in graphics)
            {
                if (graphic is SwitchInfo)
                {
                    _bitOr_allGraphics.Add(graphic as SwitchInfo);
                }
                else if (graphic is NumericCharInfo)
                {
                    _bitOr_allGraphics.Add(graphic as NumericCharInfo);
                }
                else if (graphic is SingleSelectorInfo)
                {
                    _bitOr_allGraphics.Add(graphic as SingleSelectorInfo);
                }
                else if (graphic is GroupGraphicInfo)
                {
                    // Recursion goes as deep as the groups are nested.
                    ProcessGraphics((graphic as GroupGraphicInfo).Graphicses);
                }
            }
        }

    }
}
