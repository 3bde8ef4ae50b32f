namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of MultiBitCombineDataTypeDto; the converters map the two by member name.
    /// </summary>
    public enum MultiBitCombineDataType
    {
        UnsignedNum,
        SignedNum,
        // The encodings 018's indicator and 017's combined indicator read.
        Binary,
        Bcd,
        // 008's RegisterCompiler writes kind code 2 for it (1 for the others).
        BitCombine
    }
}
