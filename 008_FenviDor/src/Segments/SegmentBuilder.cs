/*
 * Abstract segment builder whose Build does nothing beyond throwing ArgumentNullException for a
 * null start segment.
 */
using System;

namespace Segments
{
    internal abstract class SegmentBuilder : SegmentBuilderBase
    {
        public virtual void Build(Segment startSeg)
        {
            if (startSeg == null)
                throw new ArgumentNullException("startSeg");
        }
    }
}
