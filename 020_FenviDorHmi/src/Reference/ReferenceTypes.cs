namespace FenviDor.Hmi.Reference
{
    /// <summary>
    /// This is the fixed set of reference kinds. The ReferenceType constructor is internal, so code
    /// outside this assembly cannot add kinds and must compare against these instances. Equality
    /// goes by name, so any ReferenceType made elsewhere in this assembly with one of these names
    /// counts as that kind. The names must stay distinct.
    /// </summary>
    public static class ReferenceTypes
    {
        /// <summary>
        /// 表示数据采样
        /// </summary>
        public static readonly ReferenceType DataSample = new ReferenceType("DataSample");

        /// <summary>
        /// 表示地址标签
        /// </summary>
        public static readonly ReferenceType AddressLabelLib = new ReferenceType("AddressLabelLib");

        ///<summary>
        /// 表示地址
        /// </summary>
        public static readonly ReferenceType Address = new ReferenceType("Address");

        /// <summary>
        /// 表示 宏 库
        /// </summary>
        public static readonly ReferenceType MacroLib = new ReferenceType("MacroLib");

        ///<summary>
        /// 表示图形库
        /// </summary>
        public static readonly ReferenceType GraphicsLib = new ReferenceType("GraphicsLib");

        ///<summary>
        /// 表示字库
        /// </summary>
        public static readonly ReferenceType TextLib = new ReferenceType("TextLib");

        /// <summary>
        /// 表示 声音库
        /// </summary>
        public static readonly ReferenceType AudioLib = new ReferenceType("AudioLib");

        ///<summary>
        /// 表示 配方
        /// </summary>
        public static readonly ReferenceType Formula = new ReferenceType("Formula");

        /// <summary>
        /// 表示配方地址
        /// </summary>
        public static readonly ReferenceType FormulaAddress = new ReferenceType("FormulaAddress");

        /// <summary>
        /// 表示Window库
        /// </summary>
        public static readonly ReferenceType HMIWindow = new ReferenceType("HMIWindow");
        /// <summary>
        /// 字体 引用类型
        /// </summary>
        public static readonly ReferenceType Font = new ReferenceType("Font");

        ///<summary>
        /// 表示设备
        /// </summary>
        public static readonly ReferenceType Device = new ReferenceType("Device");

        /// <summary>
        /// 文本 标签 引用
        /// </summary>
        public static readonly ReferenceType TextLabel = new ReferenceType("TextLabel");

        /// <summary>
        /// 替换新地址引用
        /// </summary>
        public static readonly ReferenceType NewAddress = new ReferenceType("NewAddress");
    }
}
