/*
 * Hosts an address selector and makes it reachable by the locating service by forwarding each
 * Locate request to the inner addressSelector element.
 */
namespace FenviDor.HMI.Controls
{
	using FenviDor.Asynchronous;
	using FenviDor.Hmi.Locating;
	using System;

	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Threading;
	using System.Threading;
	using System.Threading.Tasks;

	/// <summary>
	/// AddressSelectorView.xaml 的交互逻辑
	/// </summary>
	public partial class AddressSelectorView : UserControl, ILocator
	{
		public AddressSelectorView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Returns the inner selector's task unchanged, so callers await and cancel that same
		/// operation.
		/// </summary>
		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			return this.addressSelector.Locate(locatingContext, token, errorCallback);
		}
	}
}
