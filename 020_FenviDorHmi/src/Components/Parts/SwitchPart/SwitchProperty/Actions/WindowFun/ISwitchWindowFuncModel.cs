/*
 * Read-only switch action settings: a window Guid plus a window function type.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun {

	public interface ISwitchWindowFuncModel {
		Guid Window { get; }
		SwitchWindowFuncType FuncType { get; }
	}
}
