/*
 * Contract for building segments, starting from a given segment.
 */
namespace Segmentation
{
	internal interface ISegmentBuilder
	{
		void Build(Segment startSeg);
	}
}
