/*
 * Holds two settable 32-bit string table ids with no behaviour.
 */
using System;

namespace FenviDor.Build.Common
{
    public class UsedStringTableId
    {
        public UInt32 StringContentId { get; set; }

        public UInt32 StringDispersedId { get; set; }
    }
}
