/*
 * Runs the base build on a start segment and then requires that a segment table is attached,
 * throwing ArgumentNullException if it is not.
 */
using System;
using FenviDor.Build.Common.Structs;
using SegmentBuilding;

namespace App.Segments.Validation
{
    internal abstract class StartSegValidatingBuilder : SegmentBuilderBase
    {
        public override void Build(StartSeg startSeg)
        {
            base.Build(startSeg);

            if (startSeg._segTab == null)
            {
                throw new ArgumentNullException("startSeg._segTab");
            }
        }

        #region Constructor

        protected StartSegValidatingBuilder()
        {
        }

        #endregion
    }
}
