/*
 * Runs the rule checks of a sliding part by handing each child of the model to its own checker:
 * value settings, background graph, slider graph, dynamic graph, control settings and display
 * settings, in that order. Each checker gets the same rule context and a location made by
 * appending that child's frame from SlidingLocationTable to parentLocation. A reported problem
 * therefore points at the child it came from.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SlidingPart
{
	/// <summary>
	/// 滑动部件规则检查器
	/// </summary>
	public class SlidingPartChecker : IChecker
	{
		/// <summary>
		/// The model is read through ISlidingModel, so the checks see the children as interfaces.
		/// </summary>
		private readonly ISlidingModel _model;

		/// <summary>
		/// 初始化SlidingPartChecker
		/// </summary>
		/// <param name="model"></param>
		public SlidingPartChecker([NotNull]ISlidingModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}
			_model = model;
		}

		/// <summary>
		/// 检查
		/// </summary>
		/// <param name="ruleContext"></param>
		/// <param name="parentLocation"></param>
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

			// Sub-checkers are created on each call from the model's current children, so edits
			// made between checks are seen.
			new SlidingGeneraChecker(_model.SlidingGenera).Check(ruleContext,
																 parentLocation.AppendNew(
																	 SlidingLocationTable.SlidingGenera));

			// Both graph checks use the same GraphPropertyChecker type and differ only in the
			// graph passed and the frame appended.
			new GraphPropertyChecker(_model.BackgroundGraph).Check(ruleContext,
															 parentLocation.AppendNew(
																 SlidingLocationTable.BackgroundGraph));

			new GraphPropertyChecker(_model.SliderGraph).Check(ruleContext,
															 parentLocation.AppendNew(
																 SlidingLocationTable.SliderGraph));

			new DynamicGraphChecker(_model.DynamicGraphInfo).Check(ruleContext,
                                                            	 parentLocation.AppendNew(
                                                            		 SlidingLocationTable.DynamicGraphInfo));

			new ControlSettingsPropertyChecker(_model.ControlSettings).Check(ruleContext,
																			 parentLocation.AppendNew(
																				 SlidingLocationTable.ControlSettings));

			new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext,
																				  parentLocation.AppendNew(
																					  SlidingLocationTable.DisplaySettings));
		}
	}
}
