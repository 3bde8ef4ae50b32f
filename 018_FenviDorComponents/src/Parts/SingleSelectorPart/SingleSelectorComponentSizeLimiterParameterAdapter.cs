/*
 * Gives a component size limiter the selector's overflow policy. Text is truncated exactly when
 * IsDecisionTagOverflow is false, animation is off, and the direction is fixed as left to right.
 * The setting info is kept in a readonly field and read on each ToTruncate call, but no change
 * event is raised here.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
	public class SingleSelectorComponentSizeLimiterParameterAdapter : IComponentSizeLimiterParameter
	{
		public bool ToTruncate { get { return !_singleSelectorSettingInfo.IsDecisionTagOverflow; } }
		public bool UsingAnimation { get { return false; } }
		public GraphicsAnimationDirectionType AnimationDirectionType { get { return GraphicsAnimationDirectionType.LeftToRight; } }

		public SingleSelectorComponentSizeLimiterParameterAdapter([NotNull] SingleSelectorSettingInfo singleSelectorSettingInfo)
		{
			if (singleSelectorSettingInfo == null) throw new ArgumentNullException("singleSelectorSettingInfo");

			_singleSelectorSettingInfo = singleSelectorSettingInfo;
		}
		
		private readonly SingleSelectorSettingInfo _singleSelectorSettingInfo;
	}
}
