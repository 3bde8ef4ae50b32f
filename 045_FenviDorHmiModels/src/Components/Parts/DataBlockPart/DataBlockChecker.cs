/*
 * Runs the rule checks of a data block by handing each of its four sections to that section's
 * checker, in the order normal, channel, scale, display settings. Every checker reports into the
 * same IRuleContext. Each one receives the parent location extended by its DataBlockLocationTable
 * frame, so any problem it reports is tied to the right section.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart
{
    public class DataBlockChecker : IChecker
    {
        private readonly IDataBlockModel _model;

        public DataBlockChecker(
            [NotNull] IDataBlockModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Both arguments are checked first, so a null fails before any section has written to the
        /// rule context.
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

            var dataBlockModelChecker = new DataBlockNormaChecker(_model.DataBlockNormalInfo);
            // The appended frame is the same one DataBlockLocationManager matches, so a location
            // reported here can be resolved back to this section.
            dataBlockModelChecker.Check(ruleContext , parentLocation.AppendNew(DataBlockLocationTable.DataBlockNormalInfo));

            var dataBlockChannelChecker = new DataBlockChannelChecker(_model.DataBlockChannelInfo);
            dataBlockChannelChecker.Check(ruleContext, parentLocation.AppendNew(DataBlockLocationTable.DataBlockChannelInfo));

            var dataBlockScaleChecker = new DataBlockScaleChecker(_model.DataBlockScaleInfo);
            // DataBlockScaleChecker throws ArgumentNullException when DataBlockScaleInfo is null,
            // after the normal and channel checks have already run.
            dataBlockScaleChecker.Check(ruleContext, parentLocation.AppendNew(DataBlockLocationTable.DataBlockScaleInfo));

            var displaySettingWithConditionChecker = new DisplaySettingsWithConditionChecker(_model.DisplaySettings);
            displaySettingWithConditionChecker.Check(ruleContext, parentLocation.AppendNew(DataBlockLocationTable.DisplaySettings));
        }
    }
}
