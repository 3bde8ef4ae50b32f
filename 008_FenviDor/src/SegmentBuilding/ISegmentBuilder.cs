/*
 * Declares a builder contract that starts building from a given segment.
 */
namespace SegmentBuilding
{
	interface ISegmentBuilder
	{
		void Build(Segment startSeg);
	}
}
