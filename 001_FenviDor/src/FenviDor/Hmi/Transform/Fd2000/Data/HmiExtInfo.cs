using System;
using System.Xml.Serialization;

namespace FenviDor.Hmi.Transform.Fd2000.Data {
  /// <summary>
  /// Every member of this class maps to a child element, never an attribute, so element order and
  /// names must match the project file. An element that is missing leaves its member at its
  /// default: false for switches, 0 for window, macro and language numbers, null for the two
  /// passwords. Password strings are written as plain element text, exactly as they stand.
  /// DefaultWindow, ScreenSaverFrame, CommonWindow and ConfirmFrm hold window numbers as plain
  /// ints, and nothing here checks them against existing windows. InitialMacro is likewise not tied
  /// to UseInitMacro by any code, so each switch and its number are read independently.
  /// </summary>
  [Serializable]
  public class HmiExtInfo {
    #region 应用项目发布开关
    /// <summary>
    ///     应用项目发布开关
    /// </summary>
    [XmlElement("Upload")]
    public bool Upload { get; set; }
    #endregion
    #region 应用项目发布密码
    /// <summary>
    ///     应用项目发布密码
    /// <ul>
    ///   <li> 应用项目发布密码 </li>
    /// </ul>
    /// </summary>
    [XmlElement("UploadPassword")]

    public string UploadPassword { get; set; }
    #endregion
    #region 去除组态信息开关
    /// <summary>
    ///     去除组态信息开关
    /// <ul>
    ///   <li> TRUE: 允许去除组态信息</li>
    ///   <li> FALSE: 不去除组态信息</li>
    /// </ul>
    /// </summary>
    [XmlElement("Uncompile")]
    public bool Uncompile { get; set; }
    #endregion
    #region 去除组态密码
    /// <summary>
    ///     去除组态密码
    /// <ul>
    ///   <li> 组态密码 </li>
    /// </ul>
    /// </summary>
    [XmlElement("UncompilePassword")]
    public string UncompilePassword { get; set; }
    #endregion
    #region 默认窗口号
    /// <summary>
    ///     默认窗口号
    /// <ul>
    ///     <li> 项目运行时加载的窗口号 </li>
    /// </ul>
    /// </summary>
    [XmlElement("DefaultWindow")]
    public int DefaultWindow { get; set; }
    #endregion
    #region 使用初始化宏开关
    /// <summary>
    ///     使用初始化宏开关
    /// <ul>
    ///     <li> 项目运行时是否执行初始化宏 </li>
    /// </ul>
    /// </summary>
    [XmlElement("UseInitMacro")]
    public bool UseInitMacro { get; set; }
    #endregion
    #region 初始化宏号
    /// <summary>
    ///     初始化宏号
    /// <ul>
    ///     <li> 项目运行时调用的宏 </li>
    /// </ul>
    /// </summary>
    [XmlElement("InitialMacro")]
    public int InitialMacro { get; set; }
    #endregion
    #region 屏保时间
    /// <summary>
    ///     屏保时间
    /// </summary>
    [XmlElement("ScreenSaverTime")]
    public int ScreenSaverTime { get; set; }
    #endregion
    #region 报警背光开关
    /// <summary>
    ///     报警背光开关
    /// </summary>
    [XmlElement("AlarmBacklit")]
    public bool AlarmBacklit { get; set; }
    #endregion
    #region 实际屏保时间
    /// <summary>
    ///     屏保时间
    /// </summary>
    [XmlElement("RealScrSaverTime")]
    public int RealScrSaverTime { get; set; }
    #endregion
    #region 屏保窗口号
    /// <summary>
    ///     屏保窗口号
    /// <ul>
    ///     <li> 项目屏保时调用的窗口号 </li>
    /// </ul>
    /// </summary>
    [XmlElement("ScreenSaverFrame")]
    public int ScreenSaverFrame { get; set; }
    #endregion
    #region 返回原始画面开关
    /// <summary>
    ///     返回原始画面开关
    /// </summary>
    [XmlElement("ReturnOrigWnd")]
    public bool ReturnOrigWnd { get; set; }
    #endregion
    #region 外部实时时钟选择开关
    /// <summary>
    ///     外部实时时钟选择开关
    /// </summary>
    [XmlElement("ExternalRTC")]
    public bool ExternalRtc { get; set; }
    #endregion
    #region 系统Beep
    /// <summary>
    ///     Beep
    /// <ul>
    ///     <li> FALSE: 关闭 </li>
    ///     <li> TRUE: 打开 </li>
    /// </ul>
    /// </summary>
    [XmlElement("Beep")]
    public bool Beep { get; set; }
    #endregion
    #region 滚动条宽度
    /// <summary>
    ///     滚动条宽度
    /// </summary>
    [XmlElement("SysScrollWidth")]
    public int SysScrollWidth { get; set; }
    #endregion
    #region 特殊画面索引
    /// <summary>
    ///     公共窗口
    /// </summary>
    [XmlElement("CommonWindow")]
    public int CommonWindow { get; set; }
    #endregion
    #region 特殊画面索引
    /// <summary>
    ///     确认窗口号
    /// </summary>
    [XmlElement("ConfirmFrm")]
    public int ConfirmFrm { get; set; }
    #endregion
    #region 文本库语言定义
    /// <summary>
    ///     文本库语言
    /// <ul>
    ///   <li>
    ///     文本库语言
    ///   </li>
    /// </ul>
    /// </summary>
    [XmlElement("TextLibraryLanguage")]
    public int TextLibraryLanguage { get; set; }
    #endregion
    #region 缺省指定语言
    /// <summary>
    ///     缺省指定语言
    /// </summary>
    [XmlElement("DefaultLanguage")]
    public int DefaultLanguage { get; set; }
    #endregion

  }
}
