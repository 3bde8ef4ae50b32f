/*
 * Holds a text library identifier and a state number as settable properties.
 */
using System;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.ModelExtensions
{
    public class TagPropertyInfoCache
    {
        public Guid TextLibId { get; set; }

        public Int32 stateID { get; set; }

    }
}
