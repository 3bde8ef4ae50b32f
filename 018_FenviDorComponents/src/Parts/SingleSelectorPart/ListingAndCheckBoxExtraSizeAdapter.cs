/*
 * Supplies the extra size for the listing-and-checkbox style. The extra width is the normal info's
 * scroll bar width, and the extra height is zero. The static registration raises an ExtraWidth
 * change whenever NormalInfo.ScrollBarWidth changes, so listeners of this computed property stay
 * current.
 */
using System;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Components.Text;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
	public class ListingAndCheckBoxExtraSizeAdapter : ReactiveObject, IExtraSizeContainer
	{
		[NotNull]
		public SingleSelectorNormalInfo NormalInfo
		{
			get { return _normalInfo; }
			
			private set
			{
				if (value == _normalInfo)
					return;

				_normalInfo = value;
				OnPropertyChanged(() => NormalInfo);
			}
		}
		
		public double ExtraWidth { get { return NormalInfo.ScrollBarWidth; } }
		/// <summary>
		/// This is a constant zero, so unlike ExtraWidth no change notification is registered for
		/// it.
		/// </summary>
		public double ExtraHeight { get { return 0; } }
		
		static ListingAndCheckBoxExtraSizeAdapter()
		{
			Register<ListingAndCheckBoxExtraSizeAdapter>()
				.Call(t => 
				{
					t.OnPropertyChanged(() => t.ExtraWidth);				
				})
				.OnChanged(t => t.NormalInfo.ScrollBarWidth);
		}

		public ListingAndCheckBoxExtraSizeAdapter(SingleSelectorNormalInfo normalInfo)
		{
			if (normalInfo == null) throw new ArgumentNullException("normalInfo");

			NormalInfo = normalInfo;
		}

		private SingleSelectorNormalInfo _normalInfo;
	}
}
