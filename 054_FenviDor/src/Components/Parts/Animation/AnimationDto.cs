/*
 * Holds an on/off switch and the nested usage settings for an animation, and serializes both under
 * the shared model namespace.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.Animation
{
	[DataContract(Name = "Animation", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class AnimationDto
	{
		/// <summary>
		/// A false value is not written, and a missing element reads back as false.
		/// </summary>
		[DataMember(Name="UseAnimation",EmitDefaultValue = false)]
		public bool UseAnimation { get; set; }

		[DataMember(Name="Usage",EmitDefaultValue = false)]
		public AnimationUsageDto Usage { get; set; }
	}
}
