/*
 * Location frame for the alert-and-event configuration tab, identified as "AlertAndEvent", whose
 * description is a localized resource string resolved through StringParser.
 */
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
	public class AlertAndEventConfigLocationFrame:TabItemLocationFrame
	{
		public AlertAndEventConfigLocationFrame() : base("AlertAndEvent"){}

		public override string GetDescription()
		{
			return StringParser.Parse("${res:FenviDor.HMI.AlertAndEventConfig_AlertAndEventInfo}");
		}

		public override LocationFrame Clone()
		{
			return new AlertAndEventConfigLocationFrame();
		}
	}
}
