/*
 * Builds from a starting checksummed section, and returns nothing to the caller.
 */
namespace SegmentBuilding
{
    interface ISegmentBuilder
    {
        void Build(ChecksummedSection startSeg);
    }
}
