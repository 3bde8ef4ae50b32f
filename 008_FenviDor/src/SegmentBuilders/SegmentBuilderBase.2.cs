/*
 * Extends the base segment build: after base.Build runs, the start segment must have a segment
 * table.
 */
using System;
using Segments;

namespace SegmentBuilders
{
	internal abstract class SegmentBuilderBase : SegmentBuilder
	{
		public override void Build(Segment startSeg)
		{
            base.Build(startSeg);
		    
    			if (null == startSeg._segTab)
    				throw new ArgumentNullException("startSeg._segTab");
		    
		}
	}
}
