/*
 * Picks and forwards the extra-size strategy for a single selector based on the state attribute
 * type in its normal info. OnStateAttributeTypeChanged, which is tied by registration to
 * Model.NormalInfo.StateAttribType, builds either the listing-and-checkbox adapter or the
 * drop-down listing adapter and stores it in ExtraSizeContainer. ExtraWidth and ExtraHeight
 * delegate to that inner container. The other two registrations re-raise them when the current
 * inner container reports a change, so consumers keep one object while the strategy underneath is
 * swapped.
 */
using System;
using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Model;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
	public class SingleSelectorExtraSizeContainer : ModelReactiveObject<SingleSelectorInfo>, IExtraSizeContainer
	{
		[NotNull]
		public IExtraSizeContainer ExtraSizeContainer
		{
			get { return _extraSizeContainer; }
			
			private set
			{
				if (value == _extraSizeContainer)
					return;

				_extraSizeContainer = value;
				OnPropertyChanged(() => ExtraSizeContainer);
			}
		}

		public double ExtraWidth { get { return ExtraSizeContainer.ExtraWidth; } }
		public double ExtraHeight { get { return ExtraSizeContainer.ExtraHeight; } }
		
		static SingleSelectorExtraSizeContainer()
		{
			var register = Register<SingleSelectorExtraSizeContainer>();
			register
				.Call(t => t.OnStateAttributeTypeChanged())
				.OnChanged(t => t.Model.NormalInfo.StateAttribType);
			register
				.Call(t => t.OnPropertyChanged(() => t.ExtraWidth))
				.OnChanged(t => t.ExtraSizeContainer.ExtraWidth);
			register
				.Call(t => t.OnPropertyChanged(() => t.ExtraHeight))
				.OnChanged(t => t.ExtraSizeContainer.ExtraHeight);
		}

		public SingleSelectorExtraSizeContainer([NotNull] SingleSelectorInfo singleSelectorInfo)
		{
			if (singleSelectorInfo == null) throw new ArgumentNullException("singleSelectorInfo");
		
			// ExtraSizeContainer is assigned only in OnStateAttributeTypeChanged, not here.
			Model = singleSelectorInfo;
		}
		
		private void OnStateAttributeTypeChanged()
		{
			switch (Model.NormalInfo.StateAttribType)
			{
				case StateAttribType.ListingAndCheckBox:
					ExtraSizeContainer = new ListingAndCheckBoxExtraSizeAdapter(Model.NormalInfo);
					return;
					
				case StateAttribType.DropDownListing:
					// The drop-down adapter receives the whole selector info, while the checkbox
					// adapter needs only NormalInfo.
					ExtraSizeContainer = new DropDownListingExtraSizeAdapter(Model);
					return;
			}

			// Any other StateAttribType value has no adapter and throws
			// InvalidEnumArgumentException, and the previously stored container stays in place.
			throw new InvalidEnumArgumentException("");
		}
		
		private IExtraSizeContainer _extraSizeContainer;
	}
}
