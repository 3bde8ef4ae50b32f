/*
 * Pipe settings: width, thickness and a direction whose enum values are 0, 1, 3, 7, 15 and 31.
 */
namespace FenviDor.Hmi.Components.Parts.PipelinePart.Normal
{
	public interface IPipelineNormalModel
	{
		int PipeWidth { get; }
		int PipeTickness { get; }
		PipelineDirectionType PipeDirection { get; }
	}
}
