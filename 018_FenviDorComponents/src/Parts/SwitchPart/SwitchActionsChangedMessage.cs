/*
 * Message that carries the switch actions after they have changed.
 */
namespace FenviDor.Components.Parts.SwitchPart
{
    using System.Collections.Generic;
    using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
    
	public class SwitchActionsChangedMessage
	{
		public IEnumerable<ISwitchActionBase> Actions { get; set; }
	}
}
