/*
 * Gives a text size limiter the selector's overflow policy. Text is truncated when
 * IsDecisionTagOverflow is false, animation is off, and the direction is fixed as left to right.
 * Unlike the component-level parameter adapter, this one is reactive: its static registration
 * raises a ToTruncate change whenever IsDecisionTagOverflow changes, so limiters bound to it can
 * re-evaluate.
 */
using System;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
	public class SingleSelectorTextSizeLimiterAdapter : ReactiveObject, ITextSizeLimiterParameter
	{
		/// <summary>
		/// The flag is inverted: IsDecisionTagOverflow true gives ToTruncate false, which lets the
		/// text overflow instead of being cut.
		/// </summary>
		public bool ToTruncate { get { return !SingleSelectorSettingInfo.IsDecisionTagOverflow; } }
		public bool UsingAnimation { get { return false; } }
		public GraphicsAnimationDirectionType AnimationDirectionType { get { return GraphicsAnimationDirectionType.LeftToRight; } }
		
		[NotNull]
		public SingleSelectorSettingInfo SingleSelectorSettingInfo
		{
			get { return _singleSelectorSettingInfo; }
			
			private set
			{
				if (value == _singleSelectorSettingInfo)
					return;

				_singleSelectorSettingInfo = value;
				OnPropertyChanged(() => SingleSelectorSettingInfo);
			}
		}

		static SingleSelectorTextSizeLimiterAdapter()
		{
			Register<SingleSelectorTextSizeLimiterAdapter>()
				.Call(t => t.OnPropertyChanged(() => t.ToTruncate))
				.OnChanged(t => t.SingleSelectorSettingInfo.IsDecisionTagOverflow);
		}
		
		public SingleSelectorTextSizeLimiterAdapter([NotNull] SingleSelectorSettingInfo singleSelectorSettingInfo)
		{
			if (singleSelectorSettingInfo == null) throw new ArgumentNullException("singleSelectorSettingInfo");

			SingleSelectorSettingInfo = singleSelectorSettingInfo;
		}

		private SingleSelectorSettingInfo _singleSelectorSettingInfo;
	}
}
