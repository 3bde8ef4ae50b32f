/*
 * Extends the validating start-segment build so the segment table's library must also be set.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;
using App.Segments.Validation;
using FenviDor.Build.Common.Structs;

#endregion

namespace StartSegmentSupport
{
    internal abstract class StartSegBuilderBase : StartSegValidatingBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Build(StartSeg startSeg)
        {
            base.Build(startSeg);

            // Checked after base.Build, so a missing library throws ArgumentNullException naming
            // the field path.
            if (startSeg._segTab._lib == null)
            {
                throw new ArgumentNullException("startSeg._segTab._lib");
            }
        }
    }
}
