/*
 * Names the tab frames that identify each section of a single selector within a location path.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart
{
	public class SingleSelectorLocationTable
	{
		[NotNull]
		public static TabItemLocationFrame NormalInfo = new TabItemLocationFrame("NormalInfo");

		[NotNull]
		public static TabItemLocationFrame SettingInfo = new TabItemLocationFrame("SettingInfo");

		[NotNull]
		public static TabItemLocationFrame GraphProperty = new TabItemLocationFrame("GraphProperty");

		[NotNull]
		public static TabItemLocationFrame ControlSettingsProperty = new TabItemLocationFrame("ControlSettingsProperty");

		[NotNull]
		public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame("DisplaySettings");

		/// <summary>
		/// Unlike the static fields above, this is an expression-bodied property, so every read
		/// constructs a new frame instance.
		/// </summary>
		public static TabItemLocationFrame CommunicationSetting => new TabItemLocationFrame("CommunicationSetting");
	}
}
