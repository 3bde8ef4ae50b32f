/*
 * Validates an XY chart by running the checkers for its normal, channel, scale and
 * display-condition parts in that order. Every checker shares the same rule context. Each receives
 * the parent location extended by its XYChartLocationTable frame, so anything it records is
 * located under that part.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart
{
	public class XYChartChecker : IChecker
	{
		private readonly IXYChartModel _model;

		#region [Constructor]
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public XYChartChecker([NotNull] IXYChartModel model)
		{
			if (model == null) throw new ArgumentNullException("model");

			_model = model;
		}
		#endregion [Constructor]

		#region [IChecker メンバ]
		/// <summary>
		/// Both arguments are required and throw ArgumentNullException when null. The parts are
		/// checked one after another with no early exit, so results from every part end up in the
		/// one rule context.
		/// </summary>
		public void Check(IRuleContext ruleContext, Location parentLocation)
		{
			if (ruleContext == null) throw new ArgumentNullException("ruleContext");
			if (parentLocation == null) throw new ArgumentNullException("parentLocation");

			new XYChartNormalChecker(_model.NormalInfo).Check(ruleContext,
			                                                  parentLocation.AppendNew(XYChartLocationTable.NormalInfo));
			new XYChartChannelChecker(_model.ChannelInfo).Check(ruleContext,
			                                                    parentLocation.AppendNew(XYChartLocationTable.ChannelInfo));
			new XYChartScaleChecker(_model.ScaleInfo).Check(ruleContext,
			                                                                    parentLocation.AppendNew(
			                                                                    	XYChartLocationTable.ScaleInfo));
			new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext,
			                                                                      parentLocation.AppendNew(
			                                                                      	XYChartLocationTable.DisplaySettings));
		} 
		#endregion [IChecker メンバ]
	}
}
