/*
 * Runs a dialog that edits one AddressInfo model, titled for bit or word addresses. Attaching the
 * view fixes the hosting window's size and hides it from the taskbar, and loading offsets a dialog
 * that was opened from another one. CanOK follows the model's validity through a PropertyChanged
 * subscription that is held between view open and close. OK refreshes the abbreviation before
 * closing with a true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using FenviDor.Hmi.Services;
using FenviDor.View;
using System.ComponentModel;
using FenviDor.Models.HMI;
using Caliburn.Micro;
using Csla.Core;
using FenviDor.Hmi.Address;
using FenviDor.Hmi;
using FenviDor.Hmi.Window;
using FenviDor.Models;
using static ICSharpCode.Core.StringParser;
using Action = System.Action;

namespace FenviDor.HMI.Controls
{
	public class AddressSelectorViewModel : ScreenBase<AddressInfo>
	{
		public AddressSelectorViewModel(AddressInfo addr)
			: base()
		{
			HandleUndo = true;

			Model = addr;

			if (addr.AddressType == AddressType.Bit)
				DisplayName = Parse("${res:FenviDor.HMI.Controls.AddressSelectorViewModel_Title_Bit}");
			else
				DisplayName = Parse("${res:FenviDor.HMI.Controls.AddressSelectorViewModel_Title_Word}");
		}

		protected override object CreateView()
		{
			return new AddressSelectorView();
		}
		protected override void OnViewAttached(object view, object context)
		{
			base.OnViewAttached(view, context);

			System.Windows.Window window = (view as AddressSelectorView).Parent as System.Windows.Window;
			window.ResizeMode = ResizeMode.NoResize;
			window.ShowInTaskbar = false;
		}
		protected override void OnViewLoaded(object view)
		{
			base.OnViewLoaded(view);

			var addressSelector = view as AddressSelectorView;
			var window = addressSelector.Parent as System.Windows.Window;
			var owner = window.Owner;

			// When the owner is itself an address selector, the new dialog moves 20 pixels right
			// and down so it does not sit exactly over it; Background priority runs the move after
			// pending layout work.
			if (owner.Content is AddressSelectorView)
			{
				Action actionOffset = () =>
				{
					window.Left += 20;
					window.Top += 20;
				};

				window.Dispatcher.BeginInvoke
				(
					DispatcherPriority.Background, actionOffset
				);
			}

			this.CanOK = this.Model.IsValid;
		}

		protected override void OnViewOpened()
		{
			base.OnViewOpened();

			this.Model.PropertyChanged += new PropertyChangedEventHandler(Model_PropertyChanged);
		}
		protected override void OnViewClosed()
		{
			this.Model.PropertyChanged -= this.Model_PropertyChanged;

			base.OnViewClosed();
		}

		public void OK()
		{
			Model.UpdateAbbreviation();
			this.TryClose(true);
		}

		#region SBC
		private bool _canOK;
		public bool CanOK
		{
			get
			{
				// With the debug check off, OK stays enabled whatever value was stored.
				if (!HmiServices.DebugOptions.CheckConductorSavable)
					return true;

				return this._canOK;
			}
			set
			{
				this._canOK = value;

				this.NotifyOfPropertyChange(() => this.CanOK);
			}
		}

		private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Later edits use IsSelfValid, while the initial value set on load uses IsValid.
			CanOK = Model.IsSelfValid;
		}
		#endregion SBC
	}
}
