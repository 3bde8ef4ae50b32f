/*
 * Reports how much extra size a drop-down listing needs beyond its text. The width comes from the
 * scroll bar width in the selector's normal info. The height comes from the current value of a
 * continuously computed maximum text height. The constructor stores the selector info first and
 * then runs the refresh step for that height.
 */
using System;
using ContinuousLinq.Aggregates;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Components.Text;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
	public class DropDownListingExtraSizeAdapter : ReactiveObject, IExtraSizeContainer
	{
		[NotNull]
		public SingleSelectorInfo SingleSelectorInfo
		{
			get { return _singleSelectorInfo; }
			
			private set
			{
				// This is a reference comparison, so assigning the same instance again raises no
				// change notification.
				if (value == _singleSelectorInfo)
					return;

				_singleSelectorInfo = value;
				OnPropertyChanged(() => SingleSelectorInfo);
			}
		}

		[NotNull]
		public ContinuousValue<double> EffectiveTextsContinuousMaxHeight
		{
			get { return _effectiveTextsContinuousMaxHeight; }
			
			private set
			{
				if (value == _effectiveTextsContinuousMaxHeight)
					return;

				_effectiveTextsContinuousMaxHeight = value;
				OnPropertyChanged(() => EffectiveTextsContinuousMaxHeight);
			}
		}

		public double ExtraWidth { get { return SingleSelectorInfo.NormalInfo.ScrollBarWidth; } }
		public double ExtraHeight { get { return EffectiveTextsContinuousMaxHeight.CurrentValue; } }

		static DropDownListingExtraSizeAdapter()
		{

		}

		private void RefreshEffectiveTextsContinuousMaxHeight()
		{

		}

		public DropDownListingExtraSizeAdapter(SingleSelectorInfo singleSelectorInfo)
		{
			// Null is rejected before storing, so the NotNull SingleSelectorInfo that ExtraWidth
			// reads through is always set.
			if (singleSelectorInfo == null) throw new ArgumentNullException("singleSelectorInfo");

			SingleSelectorInfo = singleSelectorInfo;
			
			this.RefreshEffectiveTextsContinuousMaxHeight();
		}
		
		private SingleSelectorInfo _singleSelectorInfo;
		private ContinuousValue<double> _effectiveTextsContinuousMaxHeight;
	}
}
