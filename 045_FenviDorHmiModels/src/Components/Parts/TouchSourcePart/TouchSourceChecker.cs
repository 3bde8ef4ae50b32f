/*
 * Checks a touch source model by running the generic settings checker and then the dynamic graph
 * checker, both reporting into the same rule context. Each sub-checker receives the parent
 * location extended by its own TouchSourceLocationTable frame, so every result it records points
 * at the part of the model it came from.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TouchSourcePart
{
    /// <summary>
    /// 检查按键数据源配置的规则
    /// </summary>
    public class TouchSourceChecker:IChecker
    {
        /// <summary>
        /// Read on every Check call rather than copied, so changes made to the model between checks
        /// show up in the next check.
        /// </summary>
        private readonly ITouchSourceModel _model;
        /// <summary>
        /// 构造按键数据源的规则检查器
        /// </summary>
        /// <param name="model">按键数据源数据</param>
        public TouchSourceChecker([NotNull]ITouchSourceModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// 按照规则检查
        /// </summary>
        /// <param name="ruleContext">规则检查的过程数据</param>
        /// <param name="parentLocation">当前按键数据源模型的位置</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // Both sub-checks always run; errors recorded by the first do not stop the second.
            new TouchSourceGenericChecker(_model.GenericSettings).Check(
                ruleContext,
                parentLocation.AppendNew(TouchSourceLocationTable.GenericSettings));
            new DynamicGraphChecker(_model.DynamicGraphInfo).Check(
                ruleContext,
                parentLocation.AppendNew(TouchSourceLocationTable.DynamicGraphInfo));
        }
    }
}
