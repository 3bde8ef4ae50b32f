namespace FenviDor.Hmi.WatchAddressTable {
    using System.ComponentModel;
    using Torvoto.Annotations;
    using FenviDor.Validation;

    /// <summary>
    /// Value types of a watch row; the numbers are set explicitly, so reordering members does not
    /// change the stored values, and new members need new numbers.
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public enum WatchAddressDataType {
        /// <summary>
        /// BCD 2字节数据
        /// </summary>
        [Description("BCD 2字节数据")]
        BCD16 = 0,

        /// <summary>
        /// BCD 4字节数据
        /// </summary>
        [Description("BCD 4字节数据")]
        BCD32 = 1,

        /// <summary>
        /// 16位带符号整数
        /// </summary>
        [Description("16位带符号整数")]
        Int16 = 2,

        /// <summary>
        /// 16位不带符号整数
        /// </summary>
        [Description("16位不带符号整数")]
        Uint16 = 3,

        /// <summary>
        /// 32位带符号整数
        /// </summary>
        [Description("32位带符号整数")]
        Int32 = 4,

        /// <summary>
        /// 32位不带符号整数
        /// </summary>
        [Description("32位不带符号整数")]
        Uint32 = 5,

        /// <summary>
        /// Hex格式数据（16位）
        /// </summary>
        [Description("Hex格式数据（16位）")]
        Hex16 = 6,

        /// <summary>
        /// Hex格式数据（32位）
        /// </summary>
        [Description("Hex格式数据（32位）")]
        Hex32 = 7,

        /// <summary>
        /// Binary格式数据（16位）
        /// </summary>
        [Description("Binary格式数据（16位）")]
        Binary16 = 8,

        /// <summary>
        /// Binary格式数据（32位）
        /// </summary>
        [Description("Binary格式数据（32位）")]
        Binary32 = 9,

        /// <summary>
        /// 单精度浮点
        /// </summary>
        [Description("单精度浮点")]
        Float = 10,

        /// <summary>
        /// 双精度浮点
        /// </summary>
        [Description("双精度浮点")]
        Double = 11,

        /// <summary>
        /// 字符串
        /// </summary>
        [Description("字符串")]
        String = 12,
    }
}
