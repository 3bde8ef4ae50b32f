/*
 * Validates an operate-log component by running the checkers for its normal info, display settings
 * and query sections in that order. Each checker gets the rule context and a child location made
 * from the parent location and that section's frame, so any rule result points to the section it
 * came from.
 */
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

using System;

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart
{
	public class OperateLogChecker : IChecker
	{
		private readonly IOperateLogModel _model;

		public OperateLogChecker([Torvoto.Annotations.NotNull] IOperateLogModel model)
		{
			if (model == null)
			{
				throw new System.ArgumentNullException(nameof(model));
			}

			_model = model;
		}

		#region Implementation of IChecker

		/// <summary>
		/// Both arguments must be non-null; the null checks throw before any section is checked, so
		/// nothing reaches the rule context on bad input.
		/// </summary>
		public void Check(IRuleContext ruleContext, Location parentLocation)
		{
			if (ruleContext == null)
			{
				throw new ArgumentNullException(nameof(ruleContext));
			}
			if (parentLocation == null)
			{
				throw new ArgumentNullException(nameof(parentLocation));
			}

			new OperateLogNormalChecker(_model.OperateLogNormalInfo).Check(ruleContext, parentLocation.AppendNew(OperateLogLocationTable.OperateLogNormalModel));
			new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(OperateLogLocationTable.DisplaySettings));
			new OperateLogQueryChecker(_model.OperateLogQuery).Check(ruleContext,
				parentLocation.AppendNew(OperateLogLocationTable.OperateLogQuery));
		}

		#endregion
	}
}
