namespace FenviDor.Hmi.Services {
    using Torvoto.Annotations;

    /// <summary>
    /// 设置生成项
    /// </summary>
    public enum BuildItemType {
        /// <summary>
        /// 未定义
        /// </summary>
        None,

        /// <summary>
        /// 复位
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("复位")]
        Reset,

        /// <summary>
        /// 设置连接信息生成项
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("连接信息")]
        ConnectInfo,

        /// <summary>
        /// 变量生成项
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("全局变量")]
        Global,

        /// <summary>
        /// 扩展属性生成项
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("扩展属性设置")]
        ExtendedProperty,

        /// <summary>
        /// 多语言设置生成项
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("语言设置")]
        LanguageConfig,

        /// <summary>
        /// PLC控制生成项
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("PLC设置")]
        PlcControl,

        /// <summary>
        /// 警报事件组生成项
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("警报事件设置")]
        AlertAndEvent,

        /// <summary>
        /// 计划任务设置生成项
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("计划任务设置")]
        PlanTask,

        /// <summary>
        /// COM通讯段生成项
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("COM通讯段")]
        ComSeg,

        /// <summary>
        /// 远程控制段生成项
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("远程控制段")]
        RemoteSeg,

        /// <summary>
        /// 数据采集
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("数据采集设置")]
        DataSample,

        /// <summary>
        /// 邮箱设置
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("邮箱设置")]
        EmailConfigModel,

        /// <summary>
        /// 窗口
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("窗口变量")]
        Windows,

        /// <summary>
        /// 命令语句段
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("命令语句段")]
        LibSeg,

        /// <summary>
        /// 文本库
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("文本库")]
        TextLibConfig,

        /// <summary>
        /// 按钮地址标签
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("按钮地址标签")]
        AddressLabelConfig,

        /// <summary>
        /// 音频
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("音频")]
        AudioConfig,

        /// <summary>
        /// 配方
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("配方")]
        Formula,

        /// <summary>
        /// 地址映射表
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("地址映射表")]
        AddrMap,

        /// <summary>
        /// 监控地址表
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("监控地址表")]
        WatchAddressTableService,

        /// <summary>
        /// 宏
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("宏")]
        Marco,

        /// <summary>
        /// 字符串表
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("字符串表")]
        StringTableConfigChange,

        /// <summary>
        /// 用户权限
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("用户权限")]
        UserPermissionsChange,

        /// <summary>
        /// 字体样式
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("字体样式")]
        FontStyleChange, 

        /// <summary>
        /// 静态文本(普通视图)
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("静态文本(普通视图)")]
        StaticTextSettingNormalView,

        /// <summary>
        /// 工程设置保存后的预处理
        /// </summary>
        AdjustPreProcess,

        /// <summary>
        /// 结构体变量名（保存变量表后）
        /// </summary>
        AddVariableTagName,

        /// <summary>
        /// Set by 008's StartSegmentBuilder while the segment table and the system and language segments are built.
        /// </summary>
        SegTab,

        /// <summary>
        /// Set by 008's StartSegmentBuilder while the library segment and the last system-segment check run.
        /// </summary>
        Launch,
    }
}
