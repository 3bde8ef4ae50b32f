/*
 * Transport data types with explicit values 1, 2, 4 and 8. String has no ResourceKey, and the
 * default value 0 names no member.
 */
using System;
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    [Serializable]
    public enum TransferDataType
    {
        [ResourceKey("HMI_PLCSetting_Ints")]
        Int = 1,

        [ResourceKey("HMI_PLCSetting_LongInts")]
        LongInt = 2,

        [ResourceKey("HMI_PLCSetting_Floats")]
        Float = 4,

        String = 8
    }
}
