/*
 * Declares a single contract that turns an offset vector and a build context into a non-null
 * sequence of unsigned-value and record pairs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;

namespace OutlineGenerators
{
    interface IOutlineGenerator
    {
        [NotNull]
        IEnumerable<Tuple<uint, RecordBase>>
            GenerateOutline(Vector offset, [NotNull]BuildContext buildContext);
    }
}
