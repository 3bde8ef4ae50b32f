/*
 * Adapts a single selector's setting model to the size-limiter parameters. It reports no animation
 * and a fixed left-to-right direction.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart
{
	public class SingleSelectorComponentSizeLimiterParameterAdapter : IComponentSizeLimiterParameter
	{
		private readonly SingleSelectorSettingModel _singleSelectorSettingInfo;

		/// <summary>
		/// Truncation is on exactly when IsDecisionTagOverflow is false, so allowing overflow turns
		/// truncation off.
		/// </summary>
		public bool ToTruncate => !_singleSelectorSettingInfo.IsDecisionTagOverflow;

		public bool UsingAnimation => false;

		public GraphicsAnimationDirectionType AnimationDirectionType => GraphicsAnimationDirectionType.LeftToRight;

		public SingleSelectorComponentSizeLimiterParameterAdapter([NotNull] SingleSelectorSettingModel singleSelectorSettingInfo)
		{
			if (singleSelectorSettingInfo == null)
				throw new ArgumentNullException("singleSelectorSettingInfo");

			_singleSelectorSettingInfo = singleSelectorSettingInfo;
		}
	}
}
