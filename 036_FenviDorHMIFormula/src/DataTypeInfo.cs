namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// 数据类型
    /// </summary>
    public enum DataTypeInfo 
    {
        /// <summary>
        /// 16位BCD
        /// </summary>
        SixteenBitBCD,
        
        /// <summary>
        /// 32位BCD
        /// </summary>
        ThirtyTwoBitBCD,
        
        /// <summary>
        /// 16位有符号
        /// </summary>
        SixteenSign,
        
        /// <summary>
        /// 16位无符号
        /// </summary>
        SixteenNoSign,
        
        /// <summary>
        /// 32位有符号
        /// </summary>
        ThirtyTwoSign,
        
        /// <summary>
        /// 32位无符号
        /// </summary>
        ThirtyTwoNoSign,
        
        /// <summary>
        /// 单精度浮点
        /// </summary>
        SingleSign,
        
        /// <summary>
        /// 双精度浮点
        /// </summary>
        DoubleSign,
        
        /// <summary>
        /// 字符串
        /// </summary>
        StringSign
    }
}
