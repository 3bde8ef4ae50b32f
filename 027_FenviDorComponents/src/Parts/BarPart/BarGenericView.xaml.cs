/*
 * Code-behind for the generic bar tab's WPF view, exposing its Address, MaximunAddress,
 * MinmunAddress and OriginAddress fields to the locating service.
 */
namespace FenviDor.Components.Parts.BarPart
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xaml;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Parts.BarPart.BarGeneric;
    using System.Threading.Tasks;
    using System.Threading;
    using FenviDor.Locating;
    using FenviDor.Asynchronous;

	/// <summary>
	/// BarGenericView.xaml 的交互逻辑
	/// </summary>
	public partial class BarGenericView : ILocator
	{
		#region Constructors

		public BarGenericView()
		{
			// Builds the named XAML controls that the Locate mapping below refers to.
			this.InitializeComponent();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Maps location-table entries to controls so locating can focus them once the view has
		/// loaded.
		/// </summary>
		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			// Pairs each BarGenericLocationTable entry with the control of the same name. The
			// helper also receives this view, the token and the error callback.
			return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
				() => new Dictionary<IdentityLocationFrame, FrameworkElement>
				{
					{ BarGenericLocationTable.Address, Address },
					{ BarGenericLocationTable.MaximunAddress, MaximunAddress },
					{ BarGenericLocationTable.MinmunAddress, MinmunAddress },
					{ BarGenericLocationTable.OriginAddress, OriginAddress },
				});
		}

		#endregion

	}
}
