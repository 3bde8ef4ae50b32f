namespace FenviDor.Components.Common.Condition
{
	/// <summary>
	/// The manual display flags of a condition control: display, flash and acousto-optic output.
	/// </summary>
	public class ManualDisplayDto
	{
		public bool Display { get; set; }

		public bool Flash { get; set; }

		public bool Acoustooptic { get; set; }
	}
}
