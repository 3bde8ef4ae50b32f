/*
 * Runs the rule checks of a PDF component by handing one rule context to three section checkers:
 * normal info, display settings and dynamic graph. Each checker gets the parent location extended
 * with its section's frame, so any result it reports points into the right part of the model. The
 * calls do not depend on each other, and their results build up in the shared rule context.
 */
using System;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.PDF
{
    /// <summary>
    /// pdf监视校验
    /// </summary>
    public class PDFChecker : IChecker
    {
        /// <summary>
        /// Required model; its sections are read from it each time Check runs.
        /// </summary>
        private readonly IPDFModel _model;

        public PDFChecker([NotNull] IPDFModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Both arguments are required, and a null one throws before any section is checked, so no
        /// partial results are added.
        /// </summary>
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
            new PDFNormalInfoChecker(_model.NormalInfo).Check(ruleContext,
                                                                parentLocation.AppendNew(PDFLocationTable.NormalInfo));

            new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext,
                                                                                    parentLocation.AppendNew(
                                                                                        PDFLocationTable.DisplaySetting));

            new DynamicGraphChecker(_model.DynamicGraphInfo).Check(ruleContext,
                                                                     parentLocation.AppendNew(
                                                                         PDFLocationTable.DynamicGraphInfo));
        }
    }
}
