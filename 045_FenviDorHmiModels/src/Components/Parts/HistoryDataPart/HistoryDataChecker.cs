/*
 * Validates a whole history-data part by running one checker per section, each under its own tab
 * frame appended to the parent location. These are the same five tab frames that
 * HistoryDataLocationManager matches to the same sub-models. As a result, a location reported by
 * any check can be resolved back to its section. Checks run in a fixed order, and every one
 * receives the same rule context.
 */
using System;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
    public class HistoryDataChecker
        : FenviDor.Hmi.Models.Rule.IChecker
    {
        private readonly IHistoryDataModel _model;

        public HistoryDataChecker([Torvoto.Annotations.NotNullAttribute] IHistoryDataModel model)
        {
            if (ReferenceEquals(model, null))
                throw new ArgumentNullException("model");

            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ReferenceEquals(ruleContext, null))
                throw new ArgumentNullException("ruleContext");
            if (ReferenceEquals(parentLocation, null))
                throw new ArgumentNullException("parentLocation");

            // The normal-settings checker is given the channel display info alongside the normal
            // model.
            new HistoryDataNormalChecker(_model.NormalModel, _model.HistoryDataChannelDisplayInfo).Check(ruleContext,
                parentLocation.AppendNew(HistoryDataLocationTable.NormalInfo));
            FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery.HistoryDataQueryChecker checker = new FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery.HistoryDataQueryChecker(_model.DataQueryModel, true);
            checker.Check(ruleContext,
                parentLocation.AppendNew(HistoryDataLocationTable.HistoryDataQuery));
            new FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(
                ruleContext, parentLocation.AppendNew(HistoryDataLocationTable.DisplaySettingsInfo));
            // Under the TableDrawingInfo frame only the printing settings inside it are checked.
            new PrinttingSettingChecker(_model.TableDrawingInfo.PrinttingSettingInfo).Check(ruleContext,
                parentLocation.AppendNew(HistoryDataLocationTable.TableDrawingInfo));
            // Channel locations continue below this frame with the channel-list frame and an index
            // frame.
            new HistoryDataChannelDisplayChecker(_model.HistoryDataChannelDisplayInfo).Check(ruleContext,
                parentLocation.AppendNew(HistoryDataLocationTable.HistoryDataChannelDisplayInfo));
        }
    }
}
