/*
 * Describes how an animation runs as a direction plus an integer step and speed. Because
 * EmitDefaultValue is off, a Step or Speed of 0 is not written and reads back as 0.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.Animation
{
	[DataContract(Name = "AnimationUsage", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class AnimationUsageDto
	{
		[DataMember(Name = "AnimationDirectionType", EmitDefaultValue = false)]
		public GraphicsAnimationDirectionTypeDto AnimationDirectionType { get; set; }

		[DataMember(Name = "Step", EmitDefaultValue = false)]
		public int Step { get; set; }

		[DataMember(Name = "Speed", EmitDefaultValue = false)]
		public int Speed { get; set; }
	}
}
