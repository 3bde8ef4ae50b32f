/*
 * Code-behind for the extensional bar tab's WPF view, which lets the locating service reach its
 * four fields: TopBound, BottomBound, BlockErrorValue and BlockValue.
 */
namespace FenviDor.Components.Parts.BarPart
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xaml;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional;
    using System.Threading.Tasks;
    using System.Threading;
    using FenviDor.Locating;
    using FenviDor.Asynchronous;
	/// <summary>
	/// BarExtensionalView.xaml 的交互逻辑
	/// </summary>
	public partial class BarExtensionalView : ILocator
	{
		#region Constructors

		public BarExtensionalView()
		{
			this.InitializeComponent();
		}

		#endregion

		#region Methods

		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			// Hands the shared helper this view and a factory that pairs each
			// BarExtensionalLocationTable entry with the control of the same name, so a location
			// frame can be resolved to a field on this tab.
			return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
				() => new Dictionary<IdentityLocationFrame, FrameworkElement>
				{
					{ BarExtensionalLocationTable.TopBound, TopBound },
					{ BarExtensionalLocationTable.BottomBound, BottomBound },
					{ BarExtensionalLocationTable.BlockErrorValue, BlockErrorValue },
					{ BarExtensionalLocationTable.BlockValue, BlockValue },
				});
		}

		#endregion

	}
}
