/*
 * Code-behind for the bit switch-change view. Its Locate maps the single LableSource location
 * entry to the LableSource control, building the map inside a lambda so the control is read only
 * when LocateOnViewLoaded calls it.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.SwitchChangePart
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;
	using FenviDor.Asynchronous;
	using FenviDor.Hmi.Locating;
	using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Bit;
	using FenviDor.Locating;
  /// <summary>
  /// SwitchChangeBitView.xaml 的交互逻辑
  /// </summary>
  public partial class SwitchChangeBitView : ILocator
  {
    // Methods
    public SwitchChangeBitView()
    {
      this.InitializeComponent();
    }

    public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
    {
      return locatingContext.LocateOnViewLoaded(token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {SwitchChangeBitLocationTable.LableSource, this.LableSource}
            });
    }
  }
}
