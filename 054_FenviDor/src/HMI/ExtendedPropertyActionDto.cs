using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Hmi;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    /// <summary>
    /// Each flag turns on one part of the action (macro, bit write, word write, popup), and its
    /// matching value members are stored whether or not the flag is set. With EmitDefaultValue off,
    /// a bit value or word value of zero is not written and reads back as the default, so zero
    /// gives the same result as leaving it unset. Because several ExtendedPropertyInfoDto members
    /// reuse this type, any change to its contract alters the reminder, deferred and authorized
    /// actions together.
    /// </summary>
    [DataContract( Name = "ExtendedPropertyAction", Namespace = "http://schemas.torvoto.example/fs/model/1" )]
    public class ExtendedPropertyActionDto
    {
        /// <summary>
        /// 是否执行操作
        /// </summary>
        [DataMember( Name = "IsEnable", EmitDefaultValue = false)]
        public bool IsEnable { get; set; }

        /// <summary>
        /// 是否执行宏操作
        /// </summary>
        [DataMember( Name = "IsMacro", EmitDefaultValue = false)]
        public bool IsMacro { get; set; }

        /// <summary>
        /// 宏ID
        /// </summary>
        [DataMember( Name = "MacroID", EmitDefaultValue = false)]
        public Guid MacroID { get; set; }

        /// <summary>
        /// 是否设置位地址
        /// </summary>
        [DataMember( Name = "IsBitAddr", EmitDefaultValue = false)]
        public bool IsBitAddr { get; set; }

        /// <summary>
        /// 位地址取值
        /// </summary>
        [DataMember( Name = "BitValue", EmitDefaultValue = false)]
        public SwitchTypeDto BitValue { get; set; }

        /// <summary>
        /// 位地址
        /// </summary>
        [DataMember( Name = "BitAddress", EmitDefaultValue = false)]
        public AddressInfoDto BitAddress { get; set; }

        /// <summary>
        /// 是否设置字地址
        /// </summary>
        [DataMember( Name = "IsWordAddr", EmitDefaultValue = false)]
        public bool IsWordAddr { get; set; }

        /// <summary>
        /// 字地址取值
        /// </summary>
        [DataMember( Name = "WordValue", EmitDefaultValue = false)]
        public double WordValue { get; set; }

        /// <summary>
        /// 字地址
        /// </summary>
        [DataMember( Name = "WordAddress", EmitDefaultValue = false)]
        public AddressInfoDto WordAddress { get; set; }

        /// <summary>
        /// 是否启用弹出窗口操作
        /// </summary>
        [DataMember( Name = "IsPopupWindow", EmitDefaultValue = false )]
        public bool IsPopupWindow { get; set; }

        /// <summary>
        /// 窗口ID
        /// </summary>
        [DataMember( Name = "WindowId", EmitDefaultValue = false )]
        public Guid WindowId { get; set; }
    }

    /// <summary>
    /// GD自定义处理相关参数
    /// Extended Property for GD
    /// </summary>
    [DataContract( Name = "ExtendedPropertyInfo", Namespace = "http://schemas.torvoto.example/fs/model/1" )]
    public class ExtendedPropertyInfoDto : XmlFileModelBaseDto
    {
        /// <summary>
        /// 公共窗口位置
        /// </summary>
        [DataMember( Name = "PublicWindowPosition", EmitDefaultValue = false )]
        public ExtendedPropertyPublicWindowPositionTypeDto PublicWindowPosition { get; set; }

        /// <summary>
        /// 矢量字体
        /// </summary>
        [DataMember( Name = "IsVectorFont", EmitDefaultValue = false )]
        public bool IsVectorFont { get; set; }

        /// <summary>
        /// 矢量图形
        /// </summary>
        [DataMember( Name = "IsVectorGraphic", EmitDefaultValue = false )]
        public bool IsVectorGraphic { get; set; }

        /// <summary>
        /// 用户图片压缩
        /// </summary>
        [DataMember( Name = "IsUserBmpCompress", EmitDefaultValue = false )]
        public bool IsUserBmpCompress { get; set; }

        /// <summary>
        /// 开启试用功能
        /// </summary>
        [DataMember( Name = "IsTrialFun", EmitDefaultValue = false )]
        public bool IsTrialFun { get; set; }

        /// <summary>
        /// 设置试用限制
        /// </summary>
        [DataMember( Name = "TrialLimit", EmitDefaultValue = false )]
        public ExtendedPropertyTrialLimitTypeDto TrialLimit { get; set; }

        /// <summary>
        /// 试用期限地址
        /// </summary>
        [DataMember( Name = "TrialDeadline", EmitDefaultValue = false )]
        public AddressInfoDto TrialDeadline { get; set; }

        /// <summary>
        /// 每次登录后提示N日即将到期
        /// </summary>
        [DataMember( Name = "RemindDate", EmitDefaultValue = false )]
        public int RemindDate { get; set; }

        /// <summary>
        /// 试用限制授权方式
        /// </summary>
        [DataMember( Name = "AuthorizedWay", EmitDefaultValue = false )]
        public ExtendedPropertyAuthorizedTypeDto AuthorizedWay { get; set; }

        /// <summary>
        /// 产品唯一标识码
        /// </summary>
        [DataMember( Name = "ProductID", EmitDefaultValue = false )]
        public string ProductID { get; set; }

        /// <summary>
        /// 试用时间地址
        /// </summary>
        [DataMember( Name = "TrialHours", EmitDefaultValue = false )]
        public AddressInfoDto TrialHours { get; set; }

        /// <summary>
        ///  每次登录后提示N小时即将到期
        /// </summary>
        [DataMember( Name = "RemindHours", EmitDefaultValue = false )]
        public int RemindHours { get; set; }

        /// <summary>
        /// 提示到期时的操作
        /// </summary>
        [DataMember( Name = "RemindAction", EmitDefaultValue = false )]
        public ExtendedPropertyActionDto RemindAction { get; set; }

        /// <summary>
        /// 未授权暂停时操作
        /// </summary>
        [DataMember( Name = "DeferredAction", EmitDefaultValue = false )]
        public ExtendedPropertyActionDto DeferredAction { get; set; }

        /// <summary>
        /// 授权成功时操作
        /// </summary>
        [DataMember( Name = "AuthorizedAction", EmitDefaultValue = false )]
        public ExtendedPropertyActionDto AuthorizedAction { get; set; }

        /// <summary>
        /// 开启所有元素动画慢进效果
        /// </summary>
        [DataMember( Name = "IsDefaultSlowIn", EmitDefaultValue = false, Order = 1 )]
        public bool IsDefaultSlowIn { get; set; }

        /// <summary>
        /// 开启所有元素动画慢出效果
        /// </summary>
        [DataMember( Name = "IsDefaultSlowOut", EmitDefaultValue = false, Order = 1 )]
        public bool IsDefaultSlowOut { get; set; }

        /// <summary>
        /// 开启所有窗口水平滑动进出功能
        /// </summary>
        [DataMember( Name = "IsDefaultHorizontalSlide", EmitDefaultValue = false, Order = 1 )]
        public bool IsDefaultHorizontalSlide { get; set; }

        /// <summary>
        /// 软件版本序号
        /// </summary>
        [DataMember( Name = "Version", EmitDefaultValue = false, Order = 1 )]
        public int Version { get; set; }

        /// <summary>
        /// 历史数据保存设置
        /// </summary>
        [DataMember( Name = "HistoryDataSaveInfo", EmitDefaultValue = false, Order = 2 )]
        public HistoryDataSaveInfoDto HistoryDataSaveInfo { get; set; }

        /// <summary>
        /// 开启所有窗口环绕滑动功能
        /// </summary>
        [DataMember( Name = "IsDefaultSlidingAround", EmitDefaultValue = false, Order = 3 )]
        public bool IsDefaultSlidingAround { get; set; }

        /// <summary>
        /// 设置初始时让采集组件显示或隐藏
        /// </summary>
        [DataMember( Name = "InitDisplayType", EmitDefaultValue = false, Order = 4)]
        public ComponentInitDisplayTypeDto InitDisplayType { get; set; }

        /// <summary>
        /// 初始化第一次采集时是否显示"显示图标"
        /// Is Show ErrorIcon
        /// </summary>
        [DataMember( Name = "IsShowErrorIcon", EmitDefaultValue = false, Order = 4)]
        public bool IsShowErrorIcon { get; set; }

        /// <summary>
        /// 拍照窗截屏功能
        /// Camera Window Screen Capture
        /// </summary>
        [DataMember( Name = "IsDefaultScreenCapture", EmitDefaultValue = false, Order = 5 )]
        public bool IsDefaultScreenCapture { get; set; }

        /// <summary>
        /// 记录用户信息功能
        /// Is Record User Info
        /// </summary>
        [DataMember( Name = "IsRecordUserInfo", EmitDefaultValue = false, Order = 6 )]
        public bool IsRecordUserInfo { get; set; }

        /// <summary>
        /// 显示语言
        /// Display Language
        /// </summary>
        [DataMember( Name = "DisplayLanguage", EmitDefaultValue = false, Order = 6 )]
        public int DisplayLanguage { get; set; }

        /// <summary>
        /// 是否使用文本库
        /// Is Use Text Lib
        /// </summary>
        [DataMember( Name = "IsUseTextLib", EmitDefaultValue = false, Order = 6 )]
        public bool IsUseTextLib { get; set; }

        /// <summary>
        /// 开启记录用户成功登录次数
        /// Is Record User Level Success
        /// </summary>
        [DataMember( Name = "IsRecordUserLevelSuccess", EmitDefaultValue = false, Order = 6 )]
        public bool IsRecordUserLevelSuccess { get; set; }

        /// <summary>
        /// 记录用户成功登录次数相关的文本库ID
        /// User Level Success TextID
        /// </summary>
        [DataMember( Name = "UserLevelSuccessTextId", EmitDefaultValue = false, Order = 6 )]
        public Guid UserLevelSuccessTextId { get; set; }

        /// <summary>
        /// 记录用户成功登录次数文本
        /// User Level Success Text
        /// </summary>
        [DataMember( Name = "UserLevelSuccessText", EmitDefaultValue = false, Order = 6 )]
        public Dictionary<int, string> UserLevelSuccessText { get; set; }
        
        /// <summary>
        /// 开启记录用户失败登录次数
        /// Is Record User Level Failed
        /// </summary>
        [DataMember( Name = "IsRecordUserLevelFailed", EmitDefaultValue = false, Order = 6 )]
        public bool IsRecordUserLevelFailed { get; set; }

        /// <summary>
        /// 记录用户失败登录次数相关的文本库ID
        /// User Level Failed TextID
        /// </summary>
        [DataMember( Name = "UserLevelFailedTextId", EmitDefaultValue = false, Order = 6 )]
        public Guid UserLevelFailedTextId { get; set; }

        /// <summary>
        /// 记录用户失败登录次数文本
        /// User Level Failed Text
        /// </summary>
        [DataMember( Name = "UserLevelFailedText", EmitDefaultValue = false, Order = 6 )]
        public Dictionary<int, string> UserLevelFailedText { get; set; }

        /// <summary>
        /// 开启记录用户成功登录次数
        /// Is Record User Login Success
        /// </summary>
        [DataMember( Name = "IsRecordUserLoginSuccess", EmitDefaultValue = false, Order = 6 )]
        public bool IsRecordUserLoginSuccess { get; set; }

        /// <summary>
        /// 记录用户成功登录次数相关的文本库ID
        /// User Login Success TextID
        /// </summary>
        [DataMember( Name = "UserLoginSuccessTextId", EmitDefaultValue = false, Order = 6 )]
        public Guid UserLoginSuccessTextId { get; set; }

        /// <summary>
        /// 记录用户成功登录次数文本
        /// User Login Success Text
        /// </summary>
        [DataMember( Name = "UserLoginSuccessText", EmitDefaultValue = false, Order = 6 )]
        public Dictionary<int, string> UserLoginSuccessText { get; set; }

        /// <summary>
        /// 开启记录用户失败登录次数
        /// Is Record User Login Failed
        /// </summary>
        [DataMember( Name = "IsRecordUserLoginFailed", EmitDefaultValue = false, Order = 6 )]
        public bool IsRecordUserLoginFailed { get; set; }

        /// <summary>
        /// 记录用户失败登录次数相关的文本库ID
        /// User Login Failed TextID
        /// </summary>
        [DataMember( Name = "UserLoginFailedTextId", EmitDefaultValue = false, Order = 6 )]
        public Guid UserLoginFailedTextId { get; set; }

        /// <summary>
        /// 记录用户失败登录次数文本
        /// User Login Failed Text
        /// </summary>
        [DataMember( Name = "UserLoginFailedText", EmitDefaultValue = false, Order = 6 )]
        public Dictionary<int, string> UserLoginFailedText { get; set; }

        /// <summary>
        /// 开启记录退出登录次数
        /// Is Record User Logout
        /// </summary>
        [DataMember( Name = "IsRecordLogout", EmitDefaultValue = false, Order = 6 )]
        public bool IsRecordLogout { get; set; }

        /// <summary>
        /// 记录退出登录次数相关的文本库ID
        /// User Logout TextID
        /// </summary>
        [DataMember( Name = "UserLogoutTextId", EmitDefaultValue = false, Order = 6 )]
        public Guid UserLogoutTextId { get; set; }

        /// <summary>
        /// 记录退出登录次数文本
        /// User Logout Text
        /// </summary>
        [DataMember( Name = "UserLogoutText", EmitDefaultValue = false, Order = 6 )]
        public Dictionary<int, string> UserLogoutText { get; set; }

        /// <summary>
        /// 选中元素的框虚线线段样式
        /// </summary>
        [DataMember( Name = "LineStyle", EmitDefaultValue = false, Order = 7 )]
        public ExtendedGraphicsDashStyleDto LineStyle { get; set; }

        /// <summary>
        /// 选中元素的框虚线类型
        /// </summary>
        [DataMember( Name = "GraphicsDashBoxType", EmitDefaultValue = false, Order = 7 )]
        public GraphicsDashBoxType GraphicsDashBoxType { get; set; }

        /// <summary>
        /// 实际使用是否显示用户区域
        /// USER区域: 编辑时黄色虚线框
        /// </summary>
        [DataMember( Name = "ShowUserCanChange", EmitDefaultValue = false, Order = 7 )]
        public bool ShowUserCanChange { get; set; }

        /// <summary>
        /// 是否显示对象将使能省略辅助虚线
        /// </summary>
        [DataMember( Name = "ShowEnableCheckDash", EmitDefaultValue = false, Order = 7 )]
        public bool ShowEnableCheckDash { get; set; }

        /// <summary>
        /// 显示单值显示输入真实值，标签名称
        /// 设置分支填充色和文字色时显示
        /// X420
        /// </summary>
        [DataMember( Name = "IsShowValueAndLabel", EmitDefaultValue = false, Order = 8 )]
        public bool IsShowValueAndLabel { get; set; }

        /// <summary>
        /// X450 Use Sign Address
        /// </summary>
        [DataMember( Name = "IsUseSignAddress", EmitDefaultValue = false, Order = 9 )]
        public bool IsUseSignAddress { get; set; }

        /// <summary>
        /// X450 Sign Address
        /// </summary>
        [DataMember( Name = "SignAddress", EmitDefaultValue = false, Order = 9 )]
        public CharAddressInfoDto SignAddress { get; set; }

        /// <summary>
        /// X460 Use Save Medium
        /// </summary>
        [DataMember( Name = "IsUseSaveMedium", EmitDefaultValue = false, Order = 10 )]
        public bool IsUseSaveMedium { get; set; }

        /// <summary>
        /// X460 Save Medium
        /// </summary>
        [DataMember( Name = "SaveTarget", EmitDefaultValue = false, Order = 10 )]
        public HistoryDataSaveTargetDto SaveTarget { get; set; }

        /// <summary>
        /// X500 Setting
        /// </summary>
        [DataMember( Name = "IsNeverDisplay", EmitDefaultValue = false, Order = 11 )]
        public bool IsNeverDisplay { get; set; }
        /// <summary>
        /// Is Display First Status
        /// </summary>
        [DataMember( Name = "IsDisplayFirstStatus", EmitDefaultValue = false, Order = 11 )]
        public bool IsDisplayFirstStatus { get; set; }
        /// <summary>
        /// Is Display Zero
        /// </summary>
        [DataMember( Name = "IsDisplayZero", EmitDefaultValue = false, Order = 11 )]
        public bool IsDisplayZero { get; set; }

        /// <summary>
        /// X520 
        /// </summary>
        [DataMember( Name = "IsDbSavedEveryDay", EmitDefaultValue = false, Order = 12 )]
        public bool IsDbSavedEveryDay { get; set; }

        /// <summary>
        /// X540 Operation Record
        /// </summary>
        [DataMember( Name = "IsOperationRecordDisable", EmitDefaultValue = false, Order = 13 )]
        public bool IsOperationRecordDisable { get; set; }
    }
}
