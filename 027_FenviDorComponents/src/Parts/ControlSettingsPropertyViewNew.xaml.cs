/*
 * A control-settings view that answers locating requests and switches tabs first when needed.
 * Locate peeks at the top frame of the context; for the After fields it selects the second tab of
 * NotificationTablControl and resolves against AfterItem. Every other frame resolves against the
 * whole view through a second map.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Components.Parts
{
	/// <summary> ControlSettingsPropertyViewNew </summary>
	public partial class ControlSettingsPropertyViewNew : UserControl, ILocator
	{
		#region Constructor

		public ControlSettingsPropertyViewNew()
		{
			InitializeComponent();
		}

		#endregion

		#region ILocator Members

		/// <summary>
		/// Peek reads the top frame without removing it. A frame that is not an
		/// IdentityLocationFrame becomes null, matches neither case and falls through to the
		/// general map.
		/// </summary>
		public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
		{
			var loc = locatingContext.Peek() as IdentityLocationFrame;

			// For example, a request for AfterWordAddress selects tab index 1 and is resolved
			// against AfterItem, not against this view.
			if (loc == ControlSettingsPropertyLocationTable.AfterBitAddress
			    || loc == ControlSettingsPropertyLocationTable.AfterWordAddress
			    || loc == ControlSettingsPropertyLocationTable.TriggerMacroAfter)
			{
				// SetCurrentValue changes the selected tab without removing any binding or local
				// value set on SelectedIndex.
				NotificationTablControl.SetCurrentValue(Selector.SelectedIndexProperty, 1);

				// AfterItem is passed as the view, so the helper waits for that tab item rather
				// than the whole view.
				return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, AfterItem,
					() => new Dictionary<IdentityLocationFrame, FrameworkElement>
					      {
						      { ControlSettingsPropertyLocationTable.AfterBitAddress, AfterBitAddress },
						      { ControlSettingsPropertyLocationTable.AfterWordAddress, AfterWordAddress },
						      { ControlSettingsPropertyLocationTable.TriggerMacroAfter,  TriggerMacroAfter }
					      }
				);
			}

			// All other frames, including the Before tab fields, resolve against this view; the
			// first tab is selected again for the Before fields.
			if (loc == ControlSettingsPropertyLocationTable.BeforeBitAddress
			    || loc == ControlSettingsPropertyLocationTable.BeforeWordAddress
			    || loc == ControlSettingsPropertyLocationTable.TriggerMacroBefore)
				NotificationTablControl.SetCurrentValue(Selector.SelectedIndexProperty, 0);
			// This map also lists the Before fields, audio selector, keyboard id, visibility
			// condition and enabling radio button, with this view as the element to wait for.
			return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
				() => new Dictionary<IdentityLocationFrame, FrameworkElement>
				      {
					      { ControlSettingsPropertyLocationTable.ConditionsCanbe, rbConditionEnabled },
					      { ControlSettingsPropertyLocationTable.GraphicsVisibilityCondition, GraphicsVisibilityCondition },
					      { ControlSettingsPropertyLocationTable.AudioSelecter, AudioSelector },
					      { ControlSettingsPropertyLocationTable.BeforeBitAddress, BeforeBitAddress },
					      { ControlSettingsPropertyLocationTable.BeforeWordAddress, BeforeWordAddress },
					      { ControlSettingsPropertyLocationTable.TriggerMacroBefore, TriggerMacroBefore },
					      { ControlSettingsPropertyLocationTable.KeyboardId, KeyboardId }
				      }
			);


		}

		#endregion

	}
}
