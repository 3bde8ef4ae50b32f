/*
 * Validates a polygon model by running the checkers for its dynamic graph, closed-graph lamp and
 * display settings, each under its own child location of the parent. Findings go into the shared
 * rule context, so the three parts report together and each finding carries the path of its part.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.Polygon;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Polygon
{
    /// <summary>
    ///     <see cref="IPolygonModel" /> 检查器。
    /// </summary>
    public class PolygonChecker : IChecker
    {
        /// <summary>
        /// Polygon under validation; fixed in the constructor and never null.
        /// </summary>
        private readonly IPolygonModel _model;

        /// <summary>
        ///     初始化一个 PolygonChecker 类的新实例。
        /// </summary>
        /// <param name="model">多边形模型。</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="model" /> 为 null。</exception>
        public PolygonChecker([NotNull] IPolygonModel model)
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
            // Arguments are checked up front, so an invalid call leaves the rule context
            // untouched.
            if (ruleContext == null)
            {
                throw new ArgumentNullException(nameof(ruleContext));
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException(nameof(parentLocation));
            }
            // Parts run in the order dynamic graph, lamp, display settings; the lamp uses the
            // closed-graph checker, whereas the line uses the unclosed one.
            new DynamicGraphChecker(_model.DynamicGraph).Check(ruleContext, parentLocation.AppendNew(PolygonLocationTable.DynamicGraph));
            new LampForClosedGraphChecker(_model.Lamp).Check(ruleContext, parentLocation.AppendNew(PolygonLocationTable.Lamp));
            new DisplaySettingChecker(_model.DisplaySetting).Check(ruleContext, parentLocation.AppendNew(PolygonLocationTable.DisplayInfo));
        }
    }
}
