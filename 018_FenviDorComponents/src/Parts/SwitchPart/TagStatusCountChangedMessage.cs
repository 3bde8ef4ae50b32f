/*
 * Message that carries the new count of tag statuses.
 */
namespace FenviDor.Components.Parts.SwitchPart
{
	public class TagStatusCountChangedMessage
	{
		public int StatusCount { get; set; }
	}
}
