/*
 * Supplies the tags a slider contributes for operation recording, and only when recording is
 * switched on in its control settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Graphicses;
using ServiceHost;

namespace Hmi.Graphics.Operations
{
	internal class SliderOperationMessages : SelectionBehavior
		{
			public override IEnumerable<Tuple<string, int>> GetTags(IGraphicModel graphicModel, BuildContext param)
			{
				SliderModel sliderModel = GetModel<SliderModel>(graphicModel);
				// With recording off, an empty sequence is returned instead of null, so callers
				// can always enumerate the result.
				if(sliderModel.ControlSettingInfo.IsRecordOperation)
				{
					return FoldViewSelectionTagCommand.GetTags(sliderModel.ControlSettingInfo.OperationMsg, param);
				}
				return Enumerable.Empty<Tuple<string, int>>();
			}
		}
}
