using Csla.Core;
using FenviDor.Hmi.Components.Parts.SwitchNew;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew
{
	/// <summary>
	/// A switch action as the switch's editable action list holds it: the action's condition, kind and
	/// function, on an editable business object.
	/// </summary>
	public interface ISwitchActionBase : ISwitchAction, IEditableBusinessObject
	{
	}
}
