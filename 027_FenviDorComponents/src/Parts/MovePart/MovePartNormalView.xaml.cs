/*
 * Code-behind for the move part's normal settings view, which lets the locating service bring a
 * specific field into view. Locate passes this control and an element factory to
 * LocatingHelper.LocateOnViewLoaded. The factory maps each X and Y entry of
 * MovePartNormalLocationTable to the matching named element: the read address plus the axis and
 * input lower and upper variable values.
 */
using System.Windows.Controls;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.MovePart
{
	/// <summary>
	/// MovePartNormalView.xaml 的交互逻辑
	/// </summary>
	public partial class MovePartNormalView : UserControl, FenviDor.Hmi.Locating.ILocator
	{
		#region ctors...

		public MovePartNormalView()
		{
			InitializeComponent();
		}

		#endregion

		#region implemented interfaces

		#region ILocator

		/// <summary>
		/// The dictionary is supplied as a lambda, so it is built only when the helper calls it. A
		/// new field is reachable only if it has both a location-table entry and a line here.
		/// </summary>
		public System.Threading.Tasks.Task Locate(FenviDor.Hmi.Locating.LocatingContext locatingContext, System.Threading.CancellationToken token, System.Action<FenviDor.Asynchronous.Error> errorCallback)
		{
			return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new System.Collections.Generic.Dictionary<IdentityLocationFrame, System.Windows.FrameworkElement>
                          {
                              { Hmi.Models.Components.Parts.MovePart.Normal.MovePartNormalLocationTable.XReadAddress, this.XReadAddress },
                              { Hmi.Models.Components.Parts.MovePart.Normal.MovePartNormalLocationTable.XAxisLowerVariablesValue, this.XAxisLowerVariablesValue },
                              { Hmi.Models.Components.Parts.MovePart.Normal.MovePartNormalLocationTable.XAxisUpperVariablesValue, this.XAxisUpperVariablesValue },
                              { Hmi.Models.Components.Parts.MovePart.Normal.MovePartNormalLocationTable.XInputLowerVariablesValue, this.XInputLowerVariablesValue },
                              { Hmi.Models.Components.Parts.MovePart.Normal.MovePartNormalLocationTable.XInputUpperVariablesValue, this.XInputUpperVariablesValue },
                              { Hmi.Models.Components.Parts.MovePart.Normal.MovePartNormalLocationTable.YReadAddress, this.yReadAddress },
                              { Hmi.Models.Components.Parts.MovePart.Normal.MovePartNormalLocationTable.YAxisLowerVariablesValue, this.YAxisLowerVariablesValue },
                              { Hmi.Models.Components.Parts.MovePart.Normal.MovePartNormalLocationTable.YAxisUpperVariablesValue, this.YAxisUpperVariablesValue },
                              { Hmi.Models.Components.Parts.MovePart.Normal.MovePartNormalLocationTable.YInputLowerVariablesValue, this.YInputLowerVariablesValue },
                              { Hmi.Models.Components.Parts.MovePart.Normal.MovePartNormalLocationTable.YInputUpperVariablesValue, this.YInputUpperVariablesValue }
                          });
		}

		#endregion

		#endregion
	}
}
