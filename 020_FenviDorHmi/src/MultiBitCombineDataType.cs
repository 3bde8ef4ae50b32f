namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of MultiBitCombineDataTypeDto; the converters map the two by member name.
    /// </summary>
    public enum MultiBitCombineDataType
    {
        UnsignedNum,
        SignedNum
    }
}
