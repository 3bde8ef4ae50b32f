/*
 * Validates a line model by running the rule checkers of its dynamic graph, lamp and display
 * settings, each against a child location built from the parent. Problems are reported through the
 * shared rule context, so the findings of all three parts gather in one place and each carries the
 * path of the part that raised it.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.Line;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Line
{
    /// <summary>
    ///     表格线检查器。
    /// </summary>
    public class LineChecker : IChecker
    {
        /// <summary>
        /// Line being validated; set once in the constructor and never null.
        /// </summary>
        private readonly ILineModel _model;

        /// <summary>
        ///     初始化一个 LineChecker 类的新实例。
        /// </summary>
        /// <param name="model">表格线模型。</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="model" /> 为 null。</exception>
        public LineChecker([NotNull] ILineModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        /// <summary>
        ///     检查特定的位置。
        /// </summary>
        /// <param name="ruleContext">规则上下文。</param>
        /// <param name="parentLocation">父项位置。</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="ruleContext" /> 为 null。</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="parentLocation" /> 为 null。</exception>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both arguments are checked before any sub-checker runs, so an invalid call reports
            // nothing to the rule context.
            if (ruleContext == null)
            {
                throw new ArgumentNullException(nameof(ruleContext));
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException(nameof(parentLocation));
            }
            // The parts are checked in this order, dynamic graph, lamp, then display settings,
            // each under the LineLocationTable frame that also names it in address search and
            // locating.
            new DynamicGraphChecker(_model.DynamicGraph).Check(ruleContext, parentLocation.AppendNew(LineLocationTable.DynamicGraph));
            new LampForUnClosedGraphChecker(_model.Lamp).Check(ruleContext, parentLocation.AppendNew(LineLocationTable.Lamp));
            new DisplaySettingChecker(_model.DisplaySetting).Check(ruleContext, parentLocation.AppendNew(LineLocationTable.DisplayInfo));
        }
    }
}
