/*
 * Code-behind for the common popup-window settings view. It answers locating requests by mapping
 * each entry of the common location table to a named control on this view. Note that the Window
 * entry maps to cmbPopupWindowNumber.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.PopupWindowPart
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;
	using FenviDor.Asynchronous;
	using FenviDor.Hmi.Locating;
	using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
	using FenviDor.Locating;
  /// <summary>
  /// PopupWindowCommonView.xaml 的交互逻辑
  /// </summary>
  public partial class PopupWindowCommonView : ILocator
  {
    // Methods
    public PopupWindowCommonView()
    {
      this.InitializeComponent();
    }

    public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
    {
      // The map is built inside a lambda, so the controls are read only when LocateOnViewLoaded
      // invokes it, not at the time Locate is called.
      return locatingContext.LocateOnViewLoaded(token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {PopupWindowCommonLocationTable.PopupWindowID, PopupWindowID},
                {PopupWindowCommonLocationTable.SizeAddress, SizeAddress},
                {PopupWindowCommonLocationTable.TriggerBit, TriggerBit},
                {PopupWindowCommonLocationTable.VariableWindowID, VariableWindowID},
                {PopupWindowCommonLocationTable.Window, cmbPopupWindowNumber},
                {PopupWindowCommonLocationTable.Title, Title},
                {PopupWindowCommonLocationTable.PositionAddress, PositionAddress}
            });
    }
  }
}
