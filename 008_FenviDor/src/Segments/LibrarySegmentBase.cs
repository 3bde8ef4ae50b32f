/*
 * A segment builder base that runs the base build and then requires the start segment's table to
 * have a library.
 */
using FenviDor;
using lyI22noo9JAaBVeBdf;
using System;
using I7CjByG2gOLX035Jlf3;
using S7sUMG2SDmY6MnQ16iR;
using Segments;

namespace Segments
{
    internal abstract class LibrarySegmentBase : SegmentBuilder
    {
        #region [Override]

        /// <exception cref="ArgumentNullException">startSeg</exception>
        /// <inheritdoc />
        public override void Build(Segment startSeg)
        {
            base.Build(startSeg);

            // Because the check runs after base.Build, the base work is already done when this
            // throws.
            if (startSeg._segTab._lib == null)
            {
                throw new ArgumentNullException(@"startSeg._segTab._lib");
            }
        }

        #endregion
    }
}
