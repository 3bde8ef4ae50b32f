/*
 * Drives the dialog that creates or modifies one address label. The constructor picks a localized
 * title from the create flag and the address type, and hides the speed setting. While the view is
 * open, the view model listens to the model and publishes messages on the event aggregator when
 * the label's name changes, or when its address's abbreviation or station number changes. The
 * handlers are attached in OnViewOpened and detached in OnViewClosed, so a closed dialog stops
 * publishing.
 */
using System.ComponentModel;
using System.Windows;

using Caliburn.Micro;

using Csla.Core;

using FenviDor.Hmi.AddressLabel;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.HMI.Controls
{
	public class AddressLabelEditViewModel : DialogScreenBase<AddressLabelInfo>
	{
		public AddressLabelEditViewModel(AddressLabelInfo label, bool isCreate)
			: base(label, handleUndo: true)
		{
			// There are four titles, create or modify, each split into bit and other. Every type
			// other than Bit gets the byte wording.
			if (isCreate)
			{
				if (label.AddressInfo.AddressType == Hmi.Address.AddressType.Bit)
				{
					this.DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.CreateBitAddress}");
				}
				else
				{
					this.DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.CreateByteAddress}");
				}
			}
			else
			{
				if (label.AddressInfo.AddressType == Hmi.Address.AddressType.Bit)
				{
					this.DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ModifyBitAddress}");
				}
				else
				{
					this.DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ModifyByteAddress}");
				}
			}

			Model.AddressInfo.SpeedIsVisible = false;
		}

		private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == AddressLabelInfo.NameProperty.Name)
			{
				EventAggregator.Publish(new AddressLabelNameChangedMessage { AddressLabelID = Model.Id });
			}
		}

		private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
		{
			// A child-change event without property details has nothing to compare, so it is
			// ignored.
			if (e.PropertyChangedArgs == null)
			{
				return;
			}

			if (e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name ||
				e.PropertyChangedArgs.PropertyName == AddressInfo.StationNOProperty.Name)
			{
				EventAggregator.Publish(new AddressLabelChildChangedMessage() { AddressLabelID = Model.Id });
			}
		}

		protected override void OnViewOpened()
		{
			base.OnViewOpened();

			Model.PropertyChanged += Model_PropertyChanged;
			Model.ChildChanged += Model_ChildChanged;
		}

		protected override void OnViewClosed()
		{
			Model.PropertyChanged -= Model_PropertyChanged;
			Model.ChildChanged -= Model_ChildChanged;

			base.OnViewClosed();
		}

		public void DataChanged()
		{
		}

		private AddressLabelEditView _view;

		protected override object CreateView()
		{
			_view = new AddressLabelEditView();
			// Focus is asked for on the name box as soon as the view is built, before the view is
			// returned for display.
			_view.LabelName.Focus();
			return _view;
		}

		protected override void OnViewAttached(object view, object context)
		{
			base.OnViewAttached(view, context);

			// The view's parent is used as the hosting Window. Its size is fixed and it is kept
			// off the taskbar.
			var window = (view as AddressLabelEditView).Parent as System.Windows.Window;
			window.ResizeMode = ResizeMode.NoResize;
			window.ShowInTaskbar = false;
		}
	}
}
