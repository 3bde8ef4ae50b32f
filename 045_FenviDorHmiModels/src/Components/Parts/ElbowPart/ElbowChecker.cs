/*
 * Runs the rule checks for an elbow component by passing each of its three parts to that part's
 * own checker, one after another. All three checkers receive the same ruleContext. Each checker
 * gets the parent location extended by the ElbowLocationTable frame that names its part, so
 * findings are tied to the part they concern.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ElbowPart
{
    /// <summary>
    /// エルボーチェッカーを格納します。
    /// </summary>
    public class ElbowChecker : IChecker
    {
        private readonly IElbowComponentModel _model;

        /// <summary>
        /// エルボーチェッカークラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="model"></param>
        public ElbowChecker([NotNull]IElbowComponentModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <inheritdoc />
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both arguments are validated before any child checker runs, so a null argument
            // throws before a single rule has been checked.
            if (ruleContext == null)
                throw new ArgumentNullException("ruleContext");
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            // Display settings are checked first, then the dynamic graph; the appended frames are
            // the same ones ElbowLocationManager dequeues when it resolves a location.
            new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(ElbowLocationTable.DisplaySettings));
            
            new DynamicGraphChecker(_model.DynamicGraphInfo).Check(ruleContext, parentLocation.AppendNew(ElbowLocationTable.DynamicGraphInfo));

            // The graphic property results are reported under the GraphicsesProperty frame.
            new GraphPropertyChecker(_model.GraphicsesProperty).Check(ruleContext, parentLocation.AppendNew(ElbowLocationTable.GraphicsesProperty));
        }
    }
}
