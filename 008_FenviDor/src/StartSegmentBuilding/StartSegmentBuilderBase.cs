/*
 * Base for start-segment builders: runs the inherited validation, then requires that the segment
 * table's library entry is already set.
 */
using System;
using FenviDor.Build.Common.Structs;
using SegmentsValidation;

namespace StartSegmentBuilding
{
    /// <summary> 起始段生成器基类，要求库表已生成。 </summary>
    internal abstract class StartSegmentBuilderBase : ValidatedSegmentBuilder
    {
        /// <inheritdoc/>
        public override void Build(StartSeg startSeg)
        {
            base.Build(startSeg);

            if(startSeg._segTab._lib == null)
            {
                throw new ArgumentNullException("startSeg._segTab._lib");
            }
        }
    }
}
