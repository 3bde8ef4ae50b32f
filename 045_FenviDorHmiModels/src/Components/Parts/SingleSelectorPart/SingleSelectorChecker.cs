/*
 * Runs rule checks for a single selector by handing each model section to its own checker with the
 * shared rule context. Each checker gets the parent location extended by that section's frame. The
 * display settings are checked first, then normal, setting, graph, control and communication.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart
{
	public class SingleSelectorChecker : IChecker
	{
		private readonly ISingleSelectorModel _model;

		public SingleSelectorChecker([NotNull] ISingleSelectorModel model)
		{
			if (model == null)
				throw new ArgumentNullException("model");

			_model = model;
		}

		public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
		{
			if (ruleContext == null)
				throw new ArgumentNullException("ruleContext");

			if (parentLocation == null)
				throw new ArgumentNullException("parentLocation");

			// Each child location is built from the same parent. Issues reported by a section
			// therefore point at that section's tab frame and not at a sibling's.
			new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(SingleSelectorLocationTable.DisplaySettings));

			new SingleSelectorNormalChecker(_model.NormalInfo).Check(ruleContext, parentLocation.AppendNew(SingleSelectorLocationTable.NormalInfo));
			new SingleSelectorSettingChecker(_model.SettingInfo).Check(ruleContext, parentLocation.AppendNew(SingleSelectorLocationTable.SettingInfo));
			new GraphPropertyChecker(_model.GraphProperty).Check(ruleContext, parentLocation.AppendNew(SingleSelectorLocationTable.GraphProperty));
			new ControlSettingsPropertyChecker(_model.ControlSettingsProperty).Check(ruleContext, parentLocation.AppendNew(SingleSelectorLocationTable.ControlSettingsProperty));
			new CommunicationSettingChecker(_model.CommunicationSetting).Check(ruleContext, parentLocation.AppendNew(SingleSelectorLocationTable.CommunicationSetting));
		}
	}
}
