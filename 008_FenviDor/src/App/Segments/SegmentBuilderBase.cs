/*
 * Runs the base segment build, then requires the start section's segment table to have a library,
 * throwing ArgumentNullException otherwise.
 */
namespace App.Segments
{
    internal abstract class SegmentBuilderBase : SegmentBuilding2.SegmentBuilder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Build(ChecksummedSection startSeg)
        {
            base.Build(startSeg);
            // Content that is not a SegmentTable throws InvalidCastException here.
            if (((SegmentTable)startSeg.Content).Library == null)
                throw new System.ArgumentNullException("startSeg._segTab._lib");
        }
    }
}
