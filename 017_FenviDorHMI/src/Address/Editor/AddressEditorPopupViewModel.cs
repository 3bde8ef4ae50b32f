/*
 * Runs the address editor dialog. On initialization it titles the window by address type and
 * resolves an AddressViewModel child if none was set. It copies the model and the two visibility
 * flags into that child, activates it, and opens a Reversible transaction. When the dialog closes,
 * the transaction is committed if DialogResult is true; otherwise it is disposed and the model is
 * reloaded. Callers must set Model and the flags before the dialog initializes, because they are
 * read there only once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.View;
using ICSharpCode.Core;
using Reversible;

namespace FenviDor.Hmi.Address.Editor
{
	public class AddressEditorPopupViewModel : ConductorDialog<AddressViewModel, NewAddressInfo>, ILocator
	{
		#region 构造函数

		public AddressEditorPopupViewModel([NotNull] IDependencyResolver resolver, Workbench.IMessageLoop messageLoop, Options.IDebugOptions debugOptions)
			: base(messageLoop, debugOptions)
		{
			if (resolver == null) throw new ArgumentNullException(nameof(resolver));
			_resolver = resolver;
		}

		#endregion

		#region 依赖注入

		private readonly IDependencyResolver _resolver;

		#endregion

		#region 重写

		protected override void OnInitialize()
		{
			base.OnInitialize();

			// Bit selects the bit-address title; every other AddressType gets the word-address
			// title.
			DisplayName = Model.AddressType == AddressType.Bit
				? StringParser.Parse("${res:FenviDor.HMI.Controls.AddressSelectorViewModel_Title_Bit}")
				: StringParser.Parse("${res:FenviDor.HMI.Controls.AddressSelectorViewModel_Title_Word}");

			if (AddressView == null)
			{
				AddressView = this._resolver.Resolve<AddressViewModel>();
			}
			
			// The flags are copied once here, so changing this view model's flags after
			// initialization does not reach the child.
			AddressView.Model = Model;
			AddressView.IsDataTypeVisibility = IsDataTypeVisibility;
			AddressView.IsWordAsBitVisibility = IsWordAsBitVisibility;
			ActivateItem(AddressView);
			
			// 这里不知道为什么数组类型的地址行编辑无法开启事务，只要是非数组的地址都可以，所以这里临时适用了Reversible.Transaction.Begin
			_transaction = Transaction.Begin($"Edit Address");
		}

		protected override void OnDeactivate(bool close)
		{
			base.OnDeactivate(close);

			// Deactivation that is not a close leaves the transaction open for a later close.
			if (!close)
			{
				return;
			}

			// DialogResult is compared with true, so both false and null take the discard branch.
			if (DialogResult == true)
			{
				_transaction.Commit();
			}
			else
			{
				_transaction.Dispose();
				// Model may be null, in which case only the transaction is disposed.
				Model?.Reload();
			}
		}

		#endregion

		#region 属性及字段

		/// <summary>
		/// Assigned in OnInitialize; OnDeactivate relies on initialization having run before a
		/// close.
		/// </summary>
		private Transaction _transaction;

		private bool _isInited;

		private bool _isDataTypeVisibility;
		
		public bool IsDataTypeVisibility
		{
			get => _isDataTypeVisibility;
			set
			{
				_isDataTypeVisibility = value;
				NotifyOfPropertyChange(() => IsDataTypeVisibility);
			}
		}

		/// <summary>
		/// Starts as true, so the word-as-bit option shows unless the caller turns it off.
		/// </summary>
		private bool _isWordAsBitVisibility = true;

		public bool IsWordAsBitVisibility
		{
			get => _isWordAsBitVisibility;
			set
			{
				if (value == _isWordAsBitVisibility) {
					return;
				}
				_isWordAsBitVisibility = value;
				NotifyOfPropertyChange(() => IsWordAsBitVisibility);
			}
		}

		private AddressViewModel _addressView;

		public AddressViewModel AddressView
		{
			get { return _addressView; }
			set
			{
				if (Equals(value, _addressView))                    
				{
					return;
				}

				_addressView = value;
				NotifyOfPropertyChange(() => AddressView);
			}                   
		}
		#endregion
		#region 方法

		/// <summary>
		/// Locating is deferred until this view model's view has been attached.
		/// </summary>
		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
		}

		#endregion
	}
}
