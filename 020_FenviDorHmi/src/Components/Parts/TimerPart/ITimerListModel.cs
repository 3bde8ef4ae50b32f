/*
 * Timer entries of a part, exposed as an ITimerItemModel sequence.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Components.Parts.TimerPart {

	public interface ITimerListModel
	{

		IEnumerable<ITimerItemModel> Timers { get; }
	}
}
