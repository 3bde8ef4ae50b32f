/*
 * Holds the project-wide extended HMI settings as a CSLA child business object that is kept in the
 * configuration file named by RelativeFileName. Child_Fetch deserializes an
 * ExtendedPropertyInfoDto, and LoadFromDto upgrades older file versions step by step before
 * copying every value into a registered property. Save gathers the values back through SaveTo,
 * stamps version 14, writes the file and queues a build item. Trial, product ID, sign address and
 * user-log text settings are guarded by lambda rules, Dependency links and IsPropertyEffective,
 * which all read the same on/off flags. Operation-record settings are mirrored into a lazily
 * created OperationRecordInfo on load and copied back from it before saving, so edits made through
 * that object reach the file.
 */
namespace FenviDor.HMI
{
    using ICSharpCode.Core;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using Torvoto.Infrastructure;
    using FenviDor.Components;
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Configurations;
    using FenviDor.Hmi.Configurations.ExtendedProperty;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Reference;
    using FenviDor.Hmi.Services;
    using FenviDor.HMIWizard.Configurations;
    using FenviDor.Locating;
    using FenviDor.Model;
    using FenviDor.Models;
    using FenviDor.Models.HMI;
    using FenviDor.Models.Rules;
    using FenviDor.Reference;
    using FenviDor.Utility;

    /// <summary>
    /// 扩展属性。
    /// </summary>
    [Serializable]
    public class ExtendedPropertyInfo : XmlFileModelBase<ExtendedPropertyInfo>, ILocationDescriptor, INotifyPropertyChanged, IExtendedPropertyModel
    {
        /// <summary>
        /// 配置文件的相对路径。
        /// </summary>
        public const string RelativeFileName = "HMI\\System\\ExtendedPropertyInfo.cfg";

        /// <summary>
        /// 是否禁止历史记录保存为CSV。
        /// </summary>
        private static bool isSaveAsCsvDisabled;

        # region 属性声明

        /// <summary>
        /// 输出窗口的位置。
        /// </summary>
        public static readonly PropertyInfo<ExtendedPropertyPublicWindowPositionType> PublicWindowPositionProperty = RegisterProperty<ExtendedPropertyPublicWindowPositionType>(
            d => d.PublicWindowPosition);

        /// <summary>
        /// 所有字库是否为矢量字库？
        /// </summary>
        public static readonly PropertyInfo<bool> IsVectorFontProperty = RegisterProperty<bool>(
            d => d.IsVectorFont);

        /// <summary>
        /// 所有图库是否为矢量图库？
        /// </summary>
        public static readonly PropertyInfo<bool> IsVectorGraphicProperty = RegisterProperty<bool>(
            d => d.IsVectorGraphic);

        /// <summary>
        /// 是否按天存储
        /// </summary>
        public static readonly PropertyInfo<bool> IsDbSavedEveryDayProperty = RegisterProperty<bool>(
            d => d.IsDbSavedEveryDay);

        /// <summary>
        /// 线条样式。
        /// </summary>
        public static readonly PropertyInfo<GraphicsDashStyleInfo> LineStyleProperty = RegisterProperty<GraphicsDashStyleInfo>(
            c => c.LineStyle, RelationshipTypes.Child);

        /// <summary>
        /// 边框类型
        /// </summary>
        public static readonly PropertyInfo<GraphicsDashBoxType> GraphicsDashBoxTypeProperty = RegisterProperty<GraphicsDashBoxType>(
            c => c.GraphicsDashBoxType);

        /// <summary>
        /// 使能框是否允许用户配置 。
        /// </summary>
        public static readonly PropertyInfo<bool> ShowUserCanChangeProperty = RegisterProperty<bool>(
            c => c.ShowUserCanChange);

        /// <summary>
        /// 显示使能符号框
        /// </summary>
        public static readonly PropertyInfo<bool> ShowEnableCheckDashProperty = RegisterProperty<bool>(
            c => c.ShowEnableCheckDash);

        /// <summary>
        /// 是否显示输出值和标签
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowValueAndLabelProperty = RegisterProperty<bool>(
            d => d.IsShowValueAndLabel);

        /// <summary>
        /// 是否使用压缩图库。
        /// </summary>
        public static readonly PropertyInfo<bool> IsUserBmpCompressProperty = RegisterProperty<bool>(
            d => d.IsUserBmpCompress);

        /// <summary>
        /// 试用功能。
        /// </summary>
        public static readonly PropertyInfo<bool> IsTrialFunProperty = RegisterProperty<bool>(
            d => d.IsTrialFun);

        /// <summary>
        /// 限制方式 。
        /// </summary>
        public static readonly PropertyInfo<ExtendedPropertyTrialLimitType> TrialLimitProperty = RegisterProperty<ExtendedPropertyTrialLimitType>(
            d => d.TrialLimit);

        /// <summary>
        /// 试用截止日期。
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Models.HMI.AddressInfo> TrialDeadlineProperty = RegisterProperty<FenviDor.Models.HMI.AddressInfo>(
            c => c.TrialDeadline, RelationshipTypes.Child);

        /// <summary>
        /// 提醒日期。
        /// </summary>
        public static readonly PropertyInfo<int> RemindDateProperty = RegisterProperty<int>(
            d => d.RemindDate);

        /// <summary>
        /// 授权方式。
        /// </summary>
        public static readonly PropertyInfo<ExtendedPropertyAuthorizedType> AuthorizedWayProperty = RegisterProperty<ExtendedPropertyAuthorizedType>(
            d => d.AuthorizedWay);

        /// <summary>
        /// 产品ID。
        /// </summary>
        public static readonly PropertyInfo<string> ProductIDProperty = RegisterProperty<string>(
            d => d.ProductID);

        /// <summary>
        /// 试用时长。
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Models.HMI.AddressInfo> TrialHoursProperty = RegisterProperty<FenviDor.Models.HMI.AddressInfo>(
            c => c.TrialHours, RelationshipTypes.Child);

        /// <summary>
        /// 提醒小时数。
        /// </summary>
        public static readonly PropertyInfo<int> RemindHoursProperty = RegisterProperty<int>(
            d => d.RemindHours);

        /// <summary>
        /// 提醒时的处理。
        /// </summary>
        private static readonly PropertyInfo<ExtendedPropertyAction> RemindActionProperty = RegisterProperty<ExtendedPropertyAction>(
            c => c.RemindAction);

        /// <summary>
        /// 到期后的处理。
        /// </summary>
        private static readonly PropertyInfo<ExtendedPropertyAction> DeferredActionProperty = RegisterProperty<ExtendedPropertyAction>(
            c => c.DeferredAction);

        /// <summary>
        /// 授权成功时的处理。
        /// </summary>
        private static readonly PropertyInfo<ExtendedPropertyAction> AuthorizedActionProperty = RegisterProperty<ExtendedPropertyAction>(
            c => c.AuthorizedAction);

        /// <summary>
        /// 默认采用水平滑移。
        /// </summary>
        public static readonly PropertyInfo<bool> IsDefaultHorizontalSlideProperty = RegisterProperty<bool>(
            c => c.IsDefaultHorizontalSlide);

        /// <summary>
        /// 慢开方式。
        /// </summary>
        public static readonly PropertyInfo<bool> IsDefaultSlowInProperty = RegisterProperty<bool>(
            c => c.IsDefaultSlowIn);

        /// <summary>
        /// 慢关方式。
        /// </summary>
        public static readonly PropertyInfo<bool> IsDefaultSlowOutProperty = RegisterProperty<bool>(
            c => c.IsDefaultSlowOut);

        /// <summary>
        /// 历史记录保存的设置。
        /// </summary>
        public static readonly PropertyInfo<HistoryDataSaveInfo> HistoryDataSaveInfoProperty = RegisterProperty<HistoryDataSaveInfo>(
            p => p.HistoryDataSaveInfo);

        /// <summary>
        /// 默认采用滑动。
        /// </summary>
        public static readonly PropertyInfo<bool> IsDefaultSlidingAroundProperty = RegisterProperty<bool>(
            c => c.IsDefaultSlidingAround);

        /// <summary>
        /// 组件的初始显示类型。
        /// </summary>
        public static readonly PropertyInfo<ComponentInitDisplayType> InitDisplayTypeProperty = RegisterProperty<ComponentInitDisplayType>(
            c => c.InitDisplayType);

        /// <summary>
        /// 不显示。
        /// </summary>
        public static readonly PropertyInfo<bool> IsNeverDisplayProperty = RegisterProperty<bool>(
            c => c.IsNeverDisplay);

        /// <summary>
        /// 显示首状态。
        /// </summary>
        public static readonly PropertyInfo<bool> IsDisplayFirstStatusProperty = RegisterProperty<bool>(
            c => c.IsDisplayFirstStatus);

        /// <summary>
        /// 显示第0状态。
        /// </summary>
        public static readonly PropertyInfo<bool> IsDisplayZeroProperty = RegisterProperty<bool>(
            c => c.IsDisplayZero);

        /// <summary>
        /// 是否在错误组件中闪烁红色标志。
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowErrorIconProperty = RegisterProperty<bool>(
            c => c.IsShowErrorIcon);

        /// <summary>
        /// 屏幕截图的方式。
        /// </summary>
        public static readonly PropertyInfo<bool> IsDefaultScreenCaptureProperty = RegisterProperty<bool>(
            c => c.IsDefaultScreenCapture);

        /// <summary>
        /// 是否记录用户信息
        /// </summary>
        public static readonly PropertyInfo<bool> IsRecordUserInfoProperty = RegisterProperty<bool>(
            c => c.IsRecordUserInfo);

        /// <summary>
        /// 显示语言。
        /// </summary>
        public static readonly PropertyInfo<int> DisplayLanguageProperty = RegisterProperty<int>(
            c => c.DisplayLanguage);

        /// <summary>
        /// 是否使用文本库
        /// </summary>
        private static readonly PropertyInfo<bool> IsUseTextLibProperty = RegisterProperty<bool>(
            c => c.IsUseTextLib);

        /// <summary>
        /// 是否使用签名地址
        /// </summary>
        private static readonly PropertyInfo<bool> IsUseSignAddressProperty = RegisterProperty<bool>(
            c => c.IsUseSignAddress);

        /// <summary>
        /// 签定地址，文本型
        /// </summary>
        private static readonly PropertyInfo<CharAddressInfo> SignAddressProperty = RegisterProperty<CharAddressInfo>(
            c => c.SignAddress, RelationshipTypes.Child);

        /// <summary>
        /// 是否备份历史数据和操作记录
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseSaveMediumProperty = RegisterProperty<bool>(
            c => c.IsUseSaveMedium, RelationshipTypes.Child);

        /// <summary>
        /// 保存的介质
        /// </summary>
        public static readonly PropertyInfo<HistoryDataSaveTarget> SaveTargetProperty = RegisterProperty<HistoryDataSaveTarget>(
            c => c.SaveTarget, RelationshipTypes.Child);

        /// <summary>
        /// 操作记录保存设置
        /// </summary>
        public static readonly PropertyInfo<bool> IsOperationRecordDisableProperty = RegisterProperty<bool>(
            c => c.IsOperationRecordDisable, RelationshipTypes.Child);

        /// <summary>
        /// 操作记录配置变化的标志
        /// </summary>
        public static readonly PropertyInfo<bool> IsOperationRecordUpdateProperty = RegisterProperty<bool>(
            c => c.IsOperationRecordUpdate, RelationshipTypes.Child);

        /// <summary>
        /// 用来记录界面中的操作记录相关配置信息
        /// </summary>
        private OperationRecordInfo operationRecordInfo;

        /// <summary>
        /// 记录用户授权成功
        /// </summary>
        public static readonly PropertyInfo<bool> IsRecordUserLevelSuccessProperty = RegisterProperty<bool>(
            c => c.IsRecordUserLevelSuccess);

        /// <summary>
        /// 文本Id。
        /// </summary>
        public static readonly PropertyInfo<Guid> UserLevelSuccessTextIdProperty = RegisterProperty<Guid>(
            c => c.UserLevelSuccessTextId);

        /// <summary>
        /// 文本。
        /// </summary>
        public static readonly PropertyInfo<LocalizedLanguageTextCollection> UserLevelSuccessTextProperty = RegisterProperty<LocalizedLanguageTextCollection>(
            c => c.UserLevelSuccessText, RelationshipTypes.Child);

        /// <summary>
        /// 记录用户授权失败
        /// </summary>
        public static readonly PropertyInfo<bool> IsRecordUserLevelFailedProperty = RegisterProperty<bool>(
            c => c.IsRecordUserLevelFailed);

        /// <summary>
        /// 文本Id。
        /// </summary>
        public static readonly PropertyInfo<Guid> UserLevelFailedTextIdProperty = RegisterProperty<Guid>(
            c => c.UserLevelFailedTextId);

        /// <summary>
        /// 文本。
        /// </summary>
        public static readonly PropertyInfo<LocalizedLanguageTextCollection> UserLevelFailedTextProperty = RegisterProperty<LocalizedLanguageTextCollection>(
            c => c.UserLevelFailedText, RelationshipTypes.Child);

        /// <summary>
        /// 记录用户登录成功
        /// </summary>
        public static readonly PropertyInfo<bool> IsRecordUserLoginSuccessProperty = RegisterProperty<bool>(
            c => c.IsRecordUserLoginSuccess);

        /// <summary>
        /// 文本Id。
        /// </summary>
        public static readonly PropertyInfo<Guid> UserLoginSuccessTextIdProperty = RegisterProperty<Guid>(
            c => c.UserLoginSuccessTextId);

        /// <summary>
        /// 文本。
        /// </summary>
        public static readonly PropertyInfo<LocalizedLanguageTextCollection> UserLoginSuccessTextProperty = RegisterProperty<LocalizedLanguageTextCollection>(
            c => c.UserLoginSuccessText, RelationshipTypes.Child);

        /// <summary>
        /// 记录用户登录失败
        /// </summary>
        public static readonly PropertyInfo<bool> IsRecordUserLoginFailedProperty = RegisterProperty<bool>(
            c => c.IsRecordUserLoginFailed);

        /// <summary>
        /// 文本Id。
        /// </summary>
        public static readonly PropertyInfo<Guid> UserLoginFailedTextIdProperty = RegisterProperty<Guid>(
            c => c.UserLoginFailedTextId);

        /// <summary>
        /// 文本。
        /// </summary>
        public static readonly PropertyInfo<LocalizedLanguageTextCollection> UserLoginFailedTextProperty = RegisterProperty<LocalizedLanguageTextCollection>(
            c => c.UserLoginFailedText, RelationshipTypes.Child);

        /// <summary>
        /// 记录用户退出
        /// </summary>
        public static readonly PropertyInfo<bool> IsRecordLogoutProperty = RegisterProperty<bool>(
            c => c.IsRecordLogout);

        /// <summary>
        /// 文本Id。
        /// </summary>
        public static readonly PropertyInfo<Guid> UserLogoutTextIdProperty = RegisterProperty<Guid>(
            c => c.UserLogoutTextId);

        /// <summary>
        /// 文本。
        /// </summary>
        public static readonly PropertyInfo<LocalizedLanguageTextCollection> UserLogoutTextProperty = RegisterProperty<LocalizedLanguageTextCollection>(
            c => c.UserLogoutText, RelationshipTypes.Child);

        # endregion

        /// <summary>
        /// 操作记录配置信息
        /// </summary>
        public OperationRecordInfo OperationRecordInfoInstance
        {
            get
            {
                // The instance is created on first access and then reused. Because of this,
                // LoadFromDto, Child_Create and SaveTo all talk to one object, and SaveTo can read
                // back edits made through it. Replacing this field would lose those edits and the
                // change callback that LoadFromDto installs.
                if (this.operationRecordInfo == null)
                {
                    this.operationRecordInfo = new OperationRecordInfo();
                }

                return this.operationRecordInfo;
            }
        }

        /// <summary>
        /// 输出窗口的位置。
        /// </summary>
        public ExtendedPropertyPublicWindowPositionType PublicWindowPosition
        {
            get
            {
                return this.GetProperty(PublicWindowPositionProperty);
            }

            // Like every setter in this class, this goes through CSLA SetProperty rather than a
            // plain field. Change notification, dirty tracking, the rules attached to the property
            // and PropertyHasChanged therefore follow the framework. Inside the
            // BypassPropertyChecks blocks used by loading and creation, rule checks are skipped.
            set
            {
                this.SetProperty(PublicWindowPositionProperty, value);
            }
        }

        /// <summary>
        /// 所有字库是否为矢量字库？
        /// </summary>
        public bool IsVectorFont
        {
            get
            {
                return this.GetProperty(IsVectorFontProperty);
            }

            set
            {
                this.SetProperty(IsVectorFontProperty, value);
            }
        }

        /// <summary>
        /// 所有图库是否为矢量图库？
        /// </summary>
        public bool IsVectorGraphic
        {
            get
            {
                return this.GetProperty(IsVectorGraphicProperty);
            }

            set
            {
                this.SetProperty(IsVectorGraphicProperty, value);
            }
        }

        /// <summary>
        /// 是否按天存储
        /// </summary>
        public bool IsDbSavedEveryDay
        {
            get
            {
                return this.GetProperty(IsDbSavedEveryDayProperty);
            }

            set
            {
                this.SetProperty(IsDbSavedEveryDayProperty, value);
            }
        }

        /// <summary>
        /// 线条样式。
        /// </summary>
        public GraphicsDashStyleInfo LineStyle
        {
            get
            {
                return this.GetProperty(LineStyleProperty);
            }

            set
            {
                this.SetProperty(LineStyleProperty, value);
            }
        }

        /// <summary>
        /// 边框类型
        /// </summary>
        public GraphicsDashBoxType GraphicsDashBoxType
        {
            get
            {
                return this.GetProperty(GraphicsDashBoxTypeProperty);
            }

            set
            {
                this.SetProperty(GraphicsDashBoxTypeProperty, value);
            }
        }

        /// <summary>
        /// 使能框是否允许用户配置。
        /// </summary>
        public bool ShowUserCanChange
        {
            get
            {
                return this.GetProperty(ShowUserCanChangeProperty);
            }

            set
            {
                this.SetProperty(ShowUserCanChangeProperty, value);
            }
        }

        /// <summary>
        /// 显示使能符号框
        /// </summary>
        public bool ShowEnableCheckDash
        {
            get
            {
                return this.GetProperty(ShowEnableCheckDashProperty);
            }

            set
            {
                this.SetProperty(ShowEnableCheckDashProperty, value);
            }
        }

        /// <summary>
        /// 是否显示输出值和标签
        /// </summary>
        public bool IsShowValueAndLabel
        {
            get
            {
                return this.GetProperty(IsShowValueAndLabelProperty);
            }

            set
            {
                this.SetProperty(IsShowValueAndLabelProperty, value);
            }
        }

        /// <summary>
        /// 是否使用压缩图库。
        /// </summary>
        public bool IsUserBmpCompress
        {
            get
            {
                return this.GetProperty(IsUserBmpCompressProperty);
            }

            set
            {
                this.SetProperty(IsUserBmpCompressProperty, value);
            }
        }

        /// <summary>
        /// 试用功能。
        /// </summary>
        public bool IsTrialFun
        {
            get
            {
                return this.GetProperty(IsTrialFunProperty);
            }

            set
            {
                // A change here reruns the TrialLimit, TrialDeadline, TrialHours, AuthorizedWay
                // and ProductID rules through the Dependency entries in AddBusinessRules.
                // PropertyHasChanged then copies the new value to IsEnable on RemindAction,
                // DeferredAction and AuthorizedAction.
                this.SetProperty(IsTrialFunProperty, value);
            }
        }

        /// <summary>
        /// 限制方式 。
        /// </summary>
        public ExtendedPropertyTrialLimitType TrialLimit
        {
            get
            {
                return this.GetProperty(TrialLimitProperty);
            }

            set
            {
                // This value chooses which trial address is validated. DateLimit turns on the
                // TrialDeadline rule and TimeLimit turns on the TrialHours rule; the other address
                // is not checked. Because of the Dependency on TrialLimit, switching between the
                // two reruns both address rules.
                this.SetProperty(TrialLimitProperty, value);
            }
        }

        /// <summary>
        /// 试用截止日期。
        /// </summary>
        public FenviDor.Models.HMI.AddressInfo TrialDeadline
        {
            get
            {
                return this.GetProperty(TrialDeadlineProperty);
            }

            // Only this class replaces the address child, in Child_Create and in LoadFromDto.
            // EventBind subscribes to whichever instance is present when it runs, so a child
            // assigned after that call would not report its inner changes to this object.
            private set
            {
                this.SetProperty(TrialDeadlineProperty, value);
            }
        }

        /// <summary>
        /// 提前提醒天数。
        /// </summary>
        public int RemindDate
        {
            get
            {
                return this.GetProperty(RemindDateProperty);
            }

            set
            {
                // This value is stored and written to the DTO as is. Child_Create starts it at 10,
                // and no rule in this class limits its range.
                this.SetProperty(RemindDateProperty, value);
            }
        }

        /// <summary>
        /// 授权方式。
        /// </summary>
        public ExtendedPropertyAuthorizedType AuthorizedWay
        {
            get
            {
                return this.GetProperty(AuthorizedWayProperty);
            }

            set
            {
                // Only the Code value turns on the ProductID format checks in AddProductIDRules,
                // and only while IsTrialFun is true. The Dependency from AuthorizedWay to
                // ProductID reruns that check whenever this value changes.
                this.SetProperty(AuthorizedWayProperty, value);
            }
        }

        /// <summary>
        /// 产品ID。
        /// </summary>
        public string ProductID
        {
            get
            {
                return this.GetProperty(ProductIDProperty);
            }

            set
            {
                // No normalisation happens here; the digit and length checks live in the ProductID
                // lambda rule. For example, "12345678" passes, while "1234 678" is rejected as
                // soon as the rule runs in Code mode.
                this.SetProperty(ProductIDProperty, value);
            }
        }

        /// <summary>
        /// 试用时长。
        /// </summary>
        public FenviDor.Models.HMI.AddressInfo TrialHours
        {
            get
            {
                return this.GetProperty(TrialHoursProperty);
            }

            private set
            {                              
                // This is replaced only inside this class, in Child_Create and LoadFromDto.
                // Child_Create and Child_Fetch then force the child to DataType.Bit with RegCount
                // 1 before EventBind attaches the change handler.
                this.SetProperty(TrialHoursProperty, value);
            }
        }

        /// <summary>
        /// 提前提醒小时数。
        /// </summary>
        public int RemindHours
        {
            get
            {
                return this.GetProperty(RemindHoursProperty);
            }

            set
            {
                // This value is copied straight to and from the DTO. Child_Create starts it at
                // 100, and no rule here limits it.
                this.SetProperty(RemindHoursProperty, value);
            }
        }

        /// <summary>
        /// 提前提醒操作。
        /// </summary>
        public ExtendedPropertyAction RemindAction
        {
            get
            {
                return this.GetProperty(RemindActionProperty);
            }

            set
            {
                this.SetProperty(RemindActionProperty, value);
            }
        }

        /// <summary>
        /// 到期操作。
        /// </summary>
        public ExtendedPropertyAction DeferredAction
        {
            get
            {
                return this.GetProperty(DeferredActionProperty);
            }

            set
            {
                this.SetProperty(DeferredActionProperty, value);
            }
        }

        /// <summary>
        /// 授权操作。
        /// </summary>
        public ExtendedPropertyAction AuthorizedAction
        {
            get
            {
                return this.GetProperty(AuthorizedActionProperty);
            }

            set
            {
                this.SetProperty(AuthorizedActionProperty, value);
            }
        }

        /// <summary>
        /// 默认采用水平滑移。
        /// </summary>
        public bool IsDefaultHorizontalSlide
        {
            get
            {
                return this.GetProperty(IsDefaultHorizontalSlideProperty);
            }

            set
            {
                this.SetProperty(IsDefaultHorizontalSlideProperty, value);
            }
        }

        /// <summary>
        /// 慢开方式。
        /// </summary>
        public bool IsDefaultSlowIn
        {
            get
            {
                return this.GetProperty(IsDefaultSlowInProperty);
            }

            set
            {
                this.SetProperty(IsDefaultSlowInProperty, value);
            }
        }

        /// <summary>
        /// 慢关方式。
        /// </summary>
        public bool IsDefaultSlowOut
        {
            get
            {
                return this.GetProperty(IsDefaultSlowOutProperty);
            }

            set
            {
                this.SetProperty(IsDefaultSlowOutProperty, value);
            }
        }

        /// <summary>
        /// 历史记录保存的设置。
        /// </summary>
        public HistoryDataSaveInfo HistoryDataSaveInfo
        {
            get
            {
                return GetProperty(HistoryDataSaveInfoProperty);
            }

            private set
            {
                // The child is replaced from the DTO in LoadFromDto and from
                // OperationRecordInfoInstance in SaveTo. The same reference is handed to
                // OperationRecordInfo, so both sides edit one object rather than copies.
                this.SetProperty(HistoryDataSaveInfoProperty, value);
            }
        }

        /// <summary>
        /// 默认采用滑动。
        /// </summary>
        public bool IsDefaultSlidingAround
        {
            get
            {
                return this.GetProperty(IsDefaultSlidingAroundProperty);
            }

            set
            {
                this.SetProperty(IsDefaultSlidingAroundProperty, value);
            }
        }

        /// <summary>
        /// 组件的初始显示类型。
        /// </summary>
        public ComponentInitDisplayType InitDisplayType
        {
            get
            {
                return this.GetProperty(InitDisplayTypeProperty);
            }

            set
            {
                this.SetProperty(InitDisplayTypeProperty, value);
            }
        }

        /// <summary>
        /// 不显示。
        /// </summary>
        public bool IsNeverDisplay
        {
            get
            {
                return this.GetProperty(IsNeverDisplayProperty);
            }

            set
            {
                // PropertyHasChanged keeps this flag exclusive with the two display-status flags.
                // Setting it to true clears IsDisplayZero and IsDisplayFirstStatus, and setting
                // either of those to true clears this one.
                this.SetProperty(IsNeverDisplayProperty, value);
            }
        }

        /// <summary>
        /// 显示首状态。
        /// </summary>
        public bool IsDisplayFirstStatus
        {
            get
            {
                return this.GetProperty(IsDisplayFirstStatusProperty);
            }

            set
            {
                this.SetProperty(IsDisplayFirstStatusProperty, value);
            }
        }

        /// <summary>
        /// 显示第0状态。
        /// </summary>
        public bool IsDisplayZero
        {
            get
            {
                return this.GetProperty(IsDisplayZeroProperty);
            }

            set
            {
                // Setting this to true makes PropertyHasChanged clear IsNeverDisplay. Setting it
                // to false leaves the other flags untouched.
                this.SetProperty(IsDisplayZeroProperty, value);
            }
        }

        /// <summary>
        /// 是否在错误组件中闪烁红色标志。
        /// </summary>
        public bool IsShowErrorIcon
        {
            get
            {
                return this.GetProperty(IsShowErrorIconProperty);
            }

            set
            {
                this.SetProperty(IsShowErrorIconProperty, value);
            }
        }

        /// <summary>
        /// 屏幕截图的方式。
        /// </summary>
        public bool IsDefaultScreenCapture
        {
            get
            {
                return this.GetProperty(IsDefaultScreenCaptureProperty);
            }

            set
            {
                this.SetProperty(IsDefaultScreenCaptureProperty, value);
            }
        }

        /// <summary>
        /// 是否记录用户信息
        /// </summary>
        public bool IsRecordUserInfo
        {
            get
            {
                return this.GetProperty(IsRecordUserInfoProperty);
            }

            set
            {
                this.SetProperty(IsRecordUserInfoProperty, value);
            }
        }

        /// <summary>
        /// 显示语言。
        /// </summary>
        public int DisplayLanguage
        {
            get
            {
                return this.GetProperty(DisplayLanguageProperty);
            }

            set
            {
                // The value is copied to and from the DTO as is. Files older than version 6 load
                // with 1, and OperationRecordInfo is always given 1 in LoadFromDto, whatever this
                // property holds.
                this.SetProperty(DisplayLanguageProperty, value);
            }
        }

        /// <summary>
        /// 是否使用文本库
        /// </summary>
        public bool IsUseTextLib
        {
            get
            {
                return this.GetProperty(IsUseTextLibProperty);
            }

            set
            {
                this.SetProperty(IsUseTextLibProperty, value);
            }
        }

        /// <summary>
        /// 是否使用签名地址
        /// </summary>
        public bool IsUseSignAddress
        {
            get
            {
                return this.GetProperty(IsUseSignAddressProperty);
            }

            set
            {
                // This flag gates the SignAddress lambda rule, IsPropertyEffective for SignAddress
                // and the Address reference relation. At save time SaveTo overwrites it with the
                // value held by OperationRecordInfoInstance.
                this.SetProperty(IsUseSignAddressProperty, value);
            }
        }

        /// <summary>
        /// 签定地址，文本型
        /// </summary>
        public CharAddressInfo SignAddress
        {
            get
            {
                return this.GetProperty(SignAddressProperty);
            }

            set
            {
                // SaveTo replaces this with OperationRecordInfoInstance.SignAddress before
                // writing. The handler from EventBind stays on whichever CharAddressInfo it was
                // first attached to.
                this.SetProperty(SignAddressProperty, value);
            }
        }

        /// <summary>
        /// 是否备份历史数据和操作记录
        /// </summary>
        public bool IsUseSaveMedium
        {
            get
            {
                return this.GetProperty(IsUseSaveMediumProperty);
            }

            set
            {
                this.SetProperty(IsUseSaveMediumProperty, value);
            }
        }

        /// <summary>
        /// 保存的介质
        /// </summary>
        public HistoryDataSaveTarget SaveTarget
        {
            get
            {
                return this.GetProperty(SaveTargetProperty);
            }

            set
            {
                this.SetProperty(SaveTargetProperty, value);
            }
        }

        /// <summary>
        /// 操作记录保存设置
        /// </summary>
        public bool IsOperationRecordDisable
        {
            get
            {
                return this.GetProperty(IsOperationRecordDisableProperty);
            }

            set
            {
                // This flag is stored inverted relative to
                // OperationRecordInfo.IsUseOperationRecord. A value of true here means
                // IsUseOperationRecord is false there, and the inversion is applied both on load
                // and on save.
                this.SetProperty(IsOperationRecordDisableProperty, value);
            }
        }

        /// <summary>
        /// 操作记录配置变化的标志
        /// </summary> 
        public bool IsOperationRecordUpdate
        {
            get
            {
                return this.GetProperty(IsOperationRecordUpdateProperty);
            }

            set
            {
                // Only OperationRecordPropertyChanged changes this value. SaveTo does not write it
                // to the DTO, so it is not persisted, and its only effect is to raise a property
                // change.
                this.SetProperty(IsOperationRecordUpdateProperty, value);
            }
        }

        /// <summary>
        /// 记录用户授权成功
        /// </summary>
        public bool IsRecordUserLevelSuccess
        {
            get
            {
                return this.GetProperty(IsRecordUserLevelSuccessProperty);
            }

            set
            {
                this.SetProperty(IsRecordUserLevelSuccessProperty, value);
            }
        }

        /// <summary>
        /// 文本Id。
        /// </summary>
        public Guid UserLevelSuccessTextId
        {
            get
            {
                return this.GetProperty(UserLevelSuccessTextIdProperty);
            }

            set
            {
                // The Guid is checked by a CheckTextLibIdValidRule and registered as a TextLib
                // reference. Both of these, and IsPropertyEffective, are conditioned on
                // IsRecordUserInfo, IsUseTextLib and IsRecordUserLevelSuccess together.
                this.SetProperty(UserLevelSuccessTextIdProperty, value);
            }
        }

        /// <summary>
        /// 文本。
        /// </summary>
        public LocalizedLanguageTextCollection UserLevelSuccessText
        {
            get
            {
                return this.GetProperty(UserLevelSuccessTextProperty);
            }

            private set
            {
                // This is replaced only in Child_Create and LoadFromDto. SaveTo writes the
                // collection into an int-keyed dictionary, the same shape that LoadFromDto builds
                // for pre-version-6 files with the single key 1.
                this.SetProperty(UserLevelSuccessTextProperty, value);
            }
        }

        /// <summary>
        /// 记录用户授权失败
        /// </summary>
        public bool IsRecordUserLevelFailed
        {
            get
            {
                return this.GetProperty(IsRecordUserLevelFailedProperty);
            }

            set
            {
                this.SetProperty(IsRecordUserLevelFailedProperty, value);
            }
        }

        /// <summary>
        /// 文本Id。
        /// </summary>
        public Guid UserLevelFailedTextId
        {
            get
            {
                return this.GetProperty(UserLevelFailedTextIdProperty);
            }

            set
            {
                this.SetProperty(UserLevelFailedTextIdProperty, value);
            }
        }

        /// <summary>
        /// 文本。
        /// </summary>
        public LocalizedLanguageTextCollection UserLevelFailedText
        {
            get
            {
                return this.GetProperty(UserLevelFailedTextProperty);
            }

            private set
            {
                this.SetProperty(UserLevelFailedTextProperty, value);
            }
        }

        /// <summary>
        /// 记录用户登录成功
        /// </summary>
        public bool IsRecordUserLoginSuccess
        {
            get
            {
                return this.GetProperty(IsRecordUserLoginSuccessProperty);
            }

            set
            {
                this.SetProperty(IsRecordUserLoginSuccessProperty, value);
            }
        }

        /// <summary>
        /// 文本Id。
        /// </summary>
        public Guid UserLoginSuccessTextId
        {
            get
            {
                return this.GetProperty(UserLoginSuccessTextIdProperty);
            }

            set
            {
                this.SetProperty(UserLoginSuccessTextIdProperty, value);
            }
        }

        /// <summary>
        /// 文本。
        /// </summary>
        public LocalizedLanguageTextCollection UserLoginSuccessText
        {
            get
            {
                return this.GetProperty(UserLoginSuccessTextProperty);
            }

            private set
            {
                this.SetProperty(UserLoginSuccessTextProperty, value);
            }
        }

        /// <summary>
        /// 记录用户登录失败
        /// </summary>
        public bool IsRecordUserLoginFailed
        {
            get
            {
                return this.GetProperty(IsRecordUserLoginFailedProperty);
            }

            set
            {
                this.SetProperty(IsRecordUserLoginFailedProperty, value);
            }
        }

        /// <summary>
        /// 文本Id。
        /// </summary>
        public Guid UserLoginFailedTextId
        {
            get
            {
                return this.GetProperty(UserLoginFailedTextIdProperty);
            }

            set
            {
                this.SetProperty(UserLoginFailedTextIdProperty, value);
            }
        }

        /// <summary>
        /// 文本。
        /// </summary>
        public LocalizedLanguageTextCollection UserLoginFailedText
        {
            get
            {
                return this.GetProperty(UserLoginFailedTextProperty);
            }

            private set
            {
                this.SetProperty(UserLoginFailedTextProperty, value);
            }
        }

        /// <summary>
        /// 记录用户退出
        /// </summary>
        public bool IsRecordLogout
        {
            get
            {
                return this.GetProperty(IsRecordLogoutProperty);
            }

            set
            {
                this.SetProperty(IsRecordLogoutProperty, value);
            }
        }

        /// <summary>
        /// 文本Id。
        /// </summary>
        public Guid UserLogoutTextId
        {
            get
            {
                return this.GetProperty(UserLogoutTextIdProperty);
            }

            set
            {
                this.SetProperty(UserLogoutTextIdProperty, value);
            }
        }

        /// <summary>
        /// 文本。
        /// </summary>
        public LocalizedLanguageTextCollection UserLogoutText
        {
            get
            {
                return this.GetProperty(UserLogoutTextProperty);
            }

            private set
            {
                this.SetProperty(UserLogoutTextProperty, value);
            }
        }

        /// <summary>
        /// This exposes the child through the IExtendedPropertyModel interface type without a
        /// separate field. Interface callers get the same instance as the class property.
        /// </summary>
        IHistoryDataSaveModel IExtendedPropertyModel.HistoryDataSaveInfo
        {
            get { return HistoryDataSaveInfo; }
        }

        ICharAddressModel IExtendedPropertyModel.SignAddress
        {
            // Interface callers receive the same CharAddressInfo instance that the class property
            // holds, typed as ICharAddressModel.
            get { return SignAddress; }
        }

        string ILocationDescriptor.Location
        {
            get
            {
                // The resource text is parsed through StringParser on every read, so the returned
                // location follows the currently loaded resources.
                return StringParser.Parse("${res:扩展属性}");
            }
        }

        /// <summary>
        /// 检查当前所有规则。
        /// </summary>
        public void CheckRules()
        {
            // This re-evaluates every rule registered in AddBusinessRules, including the lambdas
            // whose result depends on other properties. Broken-rule state is therefore refreshed
            // even when no property has changed since the last check.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// 增加对象的校验规则和属性的授权规则。
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The base rules are registered first, and this class adds its own after them.
            base.AddBusinessRules();

            // 操作地址校验
            this.BusinessRules.AddRule(new Dependency(IsTrialFunProperty, TrialLimitProperty, TrialDeadlineProperty));
            // Dependency makes CSLA rerun the rules of the listed properties when the first one
            // changes. Here a change to IsTrialFun or TrialLimit reruns the TrialDeadline lambda,
            // whose outcome reads both flags. Without these links, a deadline error would stay
            // visible after the trial was turned off or switched to TimeLimit.
            this.BusinessRules.AddRule(new Dependency(TrialLimitProperty, TrialDeadlineProperty));
            // The deadline lambda is attached to TrialDeadlineProperty, so its error results
            // appear on that property.
            this.AddTrialDeadlineRules();

            this.BusinessRules.AddRule(new Dependency(IsTrialFunProperty, TrialLimitProperty, TrialHoursProperty));
            // These are the same two Dependency links as for the deadline, so the TrialHours
            // lambda is re-evaluated whenever IsTrialFun or TrialLimit changes.
            this.BusinessRules.AddRule(new Dependency(TrialLimitProperty, TrialHoursProperty));
            this.AddTrialHoursRules();

            this.BusinessRules.AddRule(new Dependency(IsTrialFunProperty, AuthorizedWayProperty, ProductIDProperty));
            this.BusinessRules.AddRule(new Dependency(AuthorizedWayProperty, ProductIDProperty));
            // The ProductID lambda reads IsTrialFun and AuthorizedWay. The two Dependency entries
            // above make either flag rerun it.
            this.AddProductIDRules();

            // Turning the master IsRecordUserInfo flag on or off reruns the rules of all five
            // text-id properties at once. Each CheckTextLibIdValidRule below takes this flag as
            // one of its inputs.
            this.BusinessRules.AddRule(
                new Dependency(
                    IsRecordUserInfoProperty,
                    UserLevelSuccessTextIdProperty,
                    UserLevelFailedTextIdProperty,
                    UserLoginSuccessTextIdProperty,
                    UserLoginFailedTextIdProperty,
                    UserLogoutTextIdProperty));

            // The IsUseTextLib flag is linked to the same five text ids, since it is the second
            // input shared by every CheckTextLibIdValidRule below.
            this.BusinessRules.AddRule(
                new Dependency(
                    IsUseTextLibProperty,
                    UserLevelSuccessTextIdProperty,
                    UserLevelFailedTextIdProperty,
                    UserLoginSuccessTextIdProperty,
                    UserLoginFailedTextIdProperty,
                    UserLogoutTextIdProperty));

            // Each log event gets its own Dependency so that its individual flag reruns only its
            // own text-id rule.
            this.BusinessRules.AddRule(new Dependency(IsRecordUserLevelSuccessProperty, UserLevelSuccessTextIdProperty));
            // Each text id gets one CheckTextLibIdValidRule fed with the id and the three flags
            // that also gate it in IsPropertyEffective and InitializeReferenceRelations. Keep
            // these three places in step when adding another log event.
            this.BusinessRules.AddRule(new CheckTextLibIdValidRule(UserLevelSuccessTextIdProperty, IsRecordUserInfoProperty, IsUseTextLibProperty, IsRecordUserLevelSuccessProperty));

            this.BusinessRules.AddRule(new Dependency(IsRecordUserLevelFailedProperty, UserLevelFailedTextIdProperty));
            this.BusinessRules.AddRule(new CheckTextLibIdValidRule(UserLevelFailedTextIdProperty, IsRecordUserInfoProperty, IsUseTextLibProperty, IsRecordUserLevelFailedProperty));

            this.BusinessRules.AddRule(new Dependency(IsRecordUserLoginSuccessProperty, UserLoginSuccessTextIdProperty));
            this.BusinessRules.AddRule(new CheckTextLibIdValidRule(UserLoginSuccessTextIdProperty, IsRecordUserInfoProperty, IsUseTextLibProperty, IsRecordUserLoginSuccessProperty));

            this.BusinessRules.AddRule(new Dependency(IsRecordUserLoginFailedProperty, UserLoginFailedTextIdProperty));
            this.BusinessRules.AddRule(new CheckTextLibIdValidRule(UserLoginFailedTextIdProperty, IsRecordUserInfoProperty, IsUseTextLibProperty, IsRecordUserLoginFailedProperty));

            this.BusinessRules.AddRule(new Dependency(IsRecordLogoutProperty, UserLogoutTextIdProperty));
            this.BusinessRules.AddRule(new CheckTextLibIdValidRule(UserLogoutTextIdProperty, IsRecordUserInfoProperty, IsUseTextLibProperty, IsRecordLogoutProperty));

            this.BusinessRules.AddRule(new Dependency(IsUseSignAddressProperty, SignAddressProperty));
            // The sign address rule is added after its Dependency, so flipping IsUseSignAddress
            // reruns it immediately.
            this.AddSignAddressRule();
        }

        private void AddTrialDeadlineRules()
        {
            var rule = new Lambda(
                TrialDeadlineProperty,
                t =>
                {
                    // The cast guards the lambda against a target of another type; such a target
                    // gets no result at all.
                    var model = t.Target as ExtendedPropertyInfo;
                    if (model == null)
                    {
                        return;
                    }

                    // The checks run only for a DateLimit trial and stop at the first failure, so
                    // at most one error is reported. Example: a valid address with an abbreviation
                    // and MainAddress 65533 gets the limit message, while the same address with
                    // 65532 passes.
                    if (model.IsTrialFun && model.TrialLimit == ExtendedPropertyTrialLimitType.DateLimit)
                    {
                        // IsValid is tested first, so the missing-abbreviation and range messages
                        // are only reachable for an address that already reports itself valid.
                        if (!model.TrialDeadline.IsValid)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.AddressError}"));
                        }
                        else if (string.IsNullOrEmpty(model.TrialDeadline.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.AddressNull}"));
                        }
                        else if (model.TrialDeadline.MainAddress > 65532u)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.AddressLimit65532}"));
                        }
                    }
                });
            this.BusinessRules.AddRule(rule);
        }

        private void AddTrialHoursRules()
        {
            var rule = new Lambda(
                TrialHoursProperty,
                t =>
                {
                    var model = t.Target as ExtendedPropertyInfo;
                    if (model == null)
                    {
                        return;
                    }

                    // This matches the deadline rule but applies to TimeLimit and has no upper
                    // bound on MainAddress. An invalid address gets the address error; a valid one
                    // with an empty abbreviation gets the missing-address message.
                    if (model.IsTrialFun && model.TrialLimit == ExtendedPropertyTrialLimitType.TimeLimit)
                    {
                        if (!model.TrialHours.IsValid)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.AddressError}"));
                        }
                        else if (string.IsNullOrEmpty(model.TrialHours.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.AddressNull}"));
                        }
                    }
                });
            this.BusinessRules.AddRule(rule);
        }

        private void AddProductIDRules()
        {
            var rule = new Lambda(
                ProductIDProperty,
                t =>
                {
                    var model = t.Target as ExtendedPropertyInfo;
                    if (model == null)
                    {
                        return;
                    }

                    if (model.IsTrialFun && model.AuthorizedWay == ExtendedPropertyAuthorizedType.Code)
                    {
                        // Aggregate with seed true stays true only if every character lies between
                        // '0' and '9', so an empty string also counts as all digits and then fails
                        // the length check. Examples: "12a45678" gets the digit message, "1234567"
                        // passes the digit test and gets the length message, and "00000000", the
                        // Child_Create default, passes both.
                        if (!model.ProductID.Aggregate(true, (current, item) => current && item >= '0' && item <= '9'))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.ProductIDRule}"));
                        }
                        else if (model.ProductID.Length != 8)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.ProductIDLength8}"));
                        }
                    }
                });
            this.BusinessRules.AddRule(rule);
        }

        private void AddSignAddressRule()
        {
            var rule = new Lambda(
                SignAddressProperty,
                t =>
                {
                    var model = t.Target as ExtendedPropertyInfo;
                    if (model == null)
                    {
                        return;
                    }

                    // Only the abbreviation of the inner AddressInfo is examined, and only while
                    // IsUseSignAddress is true. Without signing, any address state is accepted.
                    if (model.IsUseSignAddress)
                    {
                        if (model.SignAddress.AddressInfo.Abbreviation == string.Empty)
                        {
                            t.AddErrorResult(
                                StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));
                        }
                    }
                });
            this.BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// This must run after the three address children exist, because it subscribes to the
        /// current instances. It is called once at the end of Child_Create and once at the end of
        /// Child_Fetch. Edits inside a child do not reassign this object's property, so these
        /// handlers are what rerun the matching rule.
        /// </summary>
        private void EventBind()
        {
            // 试用截止日期
            this.TrialDeadline.PropertyChanged += TrialDeadline_PropertyChanged;

            // 试用时间
            this.TrialHours.PropertyChanged += TrialHours_PropertyChanged;

            // 签定地址
            this.SignAddress.PropertyChanged += SignAddress_PropertyChanged;
        }

        private void SignAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // CheckRulesAndNotifyChanged is a base-class helper. It is given SignAddressProperty
            // so the sign address lambda re-evaluates against the edited child.
            this.CheckRulesAndNotifyChanged(SignAddressProperty);
        }

        /// <summary>
        /// 设置光口读写寄存器的来源。
        /// </summary>
        private void SetPortRegister()
        {
            // Both trial addresses hide their data type choice and point at the local device. The
            // register named "RW" becomes the specified register when the device has one;
            // otherwise SpecifiedRegisterId keeps its previous value.
            this.TrialDeadline.DataTypeIsVisible = false;
            // The local device comes from the IoC container at each call, so an
            // IAddressDeviceManager must already be registered when Child_Create or Child_Fetch
            // runs.
            var deviceDto = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
            this.TrialDeadline.LocalDeviceInfo = deviceDto;
            // FirstOrDefault takes the first register with that name if several match, and returns
            // null when none does.
            var registerInfoDto = deviceDto.Registers.FirstOrDefault(t => t.Name == "RW");
            if (registerInfoDto != null)
            {
                this.TrialDeadline.SpecifiedRegisterId = registerInfoDto.Id;
            }

            // The same setup is repeated for the hours address, with its own resolve of the device
            // manager.
            this.TrialHours.DataTypeIsVisible = false;
            var deviceDto2 = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
            this.TrialHours.LocalDeviceInfo = deviceDto2;
            var registerInfoDto2 = deviceDto.Registers.FirstOrDefault(t => t.Name == "RW");
            if (registerInfoDto2 != null)
            {
                this.TrialHours.SpecifiedRegisterId = registerInfoDto2.Id;
            }
        }

        /// <summary>
        /// 试用截止日期。
        /// </summary>
        /// <param name="sender">发送者。</param>
        /// <param name="e">参数。</param>
        private void TrialDeadline_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An edit inside the deadline address reruns its lambda, so address or range errors
            // update without the property itself being reassigned.
            this.CheckRulesAndNotifyChanged(TrialDeadlineProperty);
        }

        /// <summary>
        /// 试用时间。
        /// </summary>
        /// <param name="sender">发送者。</param>
        /// <param name="e">参数。</param>
        private void TrialHours_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An edit inside the hours address reruns its lambda and raises a change for
            // TrialHoursProperty.
            this.CheckRulesAndNotifyChanged(TrialHoursProperty);
        }

        /// <summary>
        /// 从Dto对象更新原生对象。
        /// </summary>
        /// <param name="extendedPropertyInfoDto">扩展属性配置VO对象。</param>
        private void LoadFromDto(ExtendedPropertyInfoDto extendedPropertyInfoDto)
        {
            if (extendedPropertyInfoDto == null)
            {
                // The load stops here before any property is touched, so the object keeps whatever
                // base.Child_Fetch left.
                throw new ArgumentNullException("extendedPropertyInfoDto");
            }

            // 为了兼容老版本项目的“颜色变化”和“设备状态”没有后来增加的属性。
            if (extendedPropertyInfoDto.Version < 3)
            {
                // The upgrades patch the DTO itself before anything is copied, from the oldest
                // step to the newest. A file of version v passes through every block whose
                // threshold is above v, and for files below version 3 sliding is forced off.
                extendedPropertyInfoDto.IsDefaultSlidingAround = false;
            }

            // “组件的初始显示类型”和“通讯错误组件中显示红色标志?”
            if (extendedPropertyInfoDto.Version < 4)
            {
                // Files before version 4 are given NeverDisplay and no error icon. The version 13
                // step below then turns NeverDisplay into IsNeverDisplay = true.
                extendedPropertyInfoDto.InitDisplayType = ComponentInitDisplayTypeDto.NeverDisplay;
                extendedPropertyInfoDto.IsShowErrorIcon = false;
            }

            // 屏幕截图的方式。
            if (extendedPropertyInfoDto.Version < 5)
            {
                // Screen capture is forced to false for files older than version 5, before the
                // copy below reads it.
                extendedPropertyInfoDto.IsDefaultScreenCapture = false;
            }

            if (extendedPropertyInfoDto.Version < 6)
            {
                // Version 6 introduced per-language texts. Display language 1 is set, and each
                // missing text dictionary gets a single entry for key 1; dictionaries that are
                // already present are kept unchanged.
                extendedPropertyInfoDto.DisplayLanguage = 1;
                if (extendedPropertyInfoDto.UserLevelSuccessText == null)
                {
                    extendedPropertyInfoDto.UserLevelSuccessText = new Dictionary<int, string>
                    {
                        { 1, FenviDor.Services.Fs.StringParser.Parse("${res:ExtendedProperty_ChangeLevelSuccess}") }
                    };
                }

                if (extendedPropertyInfoDto.UserLevelFailedText == null)
                {
                    extendedPropertyInfoDto.UserLevelFailedText = new Dictionary<int, string>
                    {
                        { 1, FenviDor.Services.Fs.StringParser.Parse("${res:ExtendedProperty_LoginFailed}") }
                    };
                }

                if (extendedPropertyInfoDto.UserLoginSuccessText == null)
                {
                    extendedPropertyInfoDto.UserLoginSuccessText = new Dictionary<int, string>
                    {
                        { 1, FenviDor.Services.Fs.StringParser.Parse("${res:ExtendedProperty_LoginSucceeded}") }
                    };
                }

                if (extendedPropertyInfoDto.UserLoginFailedText == null)
                {
                    // Unlike the other four defaults, the login-failed entry for key 1 is the
                    // empty string rather than a resource lookup.
                    extendedPropertyInfoDto.UserLoginFailedText = new Dictionary<int, string>
                    {
                        { 1, string.Empty }
                    };
                }

                if (extendedPropertyInfoDto.UserLogoutText == null)
                {
                    extendedPropertyInfoDto.UserLogoutText = new Dictionary<int, string>
                    {
                        { 1, FenviDor.Services.Fs.StringParser.Parse("${res:ExtendedProperty_Logout}") }
                    };
                }
            }

            if (extendedPropertyInfoDto.Version < 9)
            {
                // Unlike the other steps, this one writes to this object directly instead of the
                // DTO, and outside BypassPropertyChecks. When the DTO has no line style, one is
                // built as solid, width 1, black, with IsLineUsed false.
                ShowEnableCheckDash = true;
                ShowUserCanChange = false;
                GraphicsDashBoxType = GraphicsDashBoxType.ForLine;
                if (extendedPropertyInfoDto.LineStyle == null)
                {
                    GraphicsDashStyleBaseDto dashStyleBaseDto = new GraphicsDashStyleBaseDto
                    {
                        IsLineUsed = false,
                        LineColor = "Black",
                        LineDashStyle = DashStyleType.Solid.ToDto(),
                        LineWidth = 1
                    };

                    this.LineStyle = GraphicsDashStyleInfo.FetchAsChild(dashStyleBaseDto);
                }
            }
            else
            {
                // For version 9 and later, the dash settings and line style are read from the file
                // only when the DTO carries a LineStyle. Otherwise the values this object already
                // holds stay in place.
                if (extendedPropertyInfoDto.LineStyle != null)
                {
                    ShowEnableCheckDash = extendedPropertyInfoDto.ShowEnableCheckDash;
                    ShowUserCanChange = extendedPropertyInfoDto.ShowUserCanChange;
                    GraphicsDashBoxType = extendedPropertyInfoDto.GraphicsDashBoxType;
                    this.LineStyle = GraphicsDashStyleInfo.FetchAsChild(extendedPropertyInfoDto.LineStyle);
                }
            }

            if (extendedPropertyInfoDto.Version < 10)
            {
                // This is assigned directly to the property. The copy from
                // extendedPropertyInfoDto.IsShowValueAndLabel further down assigns the property
                // again.
                IsShowValueAndLabel = false;
            }

            if (extendedPropertyInfoDto.Version < 11)
            {
                // Files before version 11 get a default sign address and signing turned off, so
                // the SignAddress copy below receives a DTO for them.
                extendedPropertyInfoDto.SignAddress = CharAddressInfoDto.Default();
                extendedPropertyInfoDto.IsUseSignAddress = false;
            }

            if (extendedPropertyInfoDto.Version < 12)
            {
                // Files before version 12 get backup to a save medium turned off, with HMI as the
                // target.
                extendedPropertyInfoDto.IsUseSaveMedium = false;
                extendedPropertyInfoDto.SaveTarget = HistoryDataSaveTargetDto.HMI;
            }

            if (extendedPropertyInfoDto.Version < 13)
            {
                // Version 13 split InitDisplayType into separate flags: DisplayFirstStatus maps to
                // IsDisplayFirstStatus, and any other value maps to IsNeverDisplay. Example: a
                // version 3 file was forced to NeverDisplay above and ends with IsNeverDisplay
                // true.
                if (extendedPropertyInfoDto.InitDisplayType == ComponentInitDisplayTypeDto.DisplayFirstStatus)
                {
                    extendedPropertyInfoDto.IsDisplayFirstStatus = true;
                }
                else
                {
                    extendedPropertyInfoDto.IsNeverDisplay = true;
                }
            }

            if (extendedPropertyInfoDto.Version < 14)
            {
                // Per-day database storage is off for files before version 14, which is also the
                // version SaveTo writes.
                extendedPropertyInfoDto.IsDbSavedEveryDay = false;
            }

            // The bulk copy runs under BypassPropertyChecks, so the many assignments skip
            // per-property rule checking. Broken rules are not evaluated by this load and appear
            // on the next CheckRules or on an edit.
            using (this.BypassPropertyChecks)
            {
                // 输出窗口的位置。
                this.PublicWindowPosition = extendedPropertyInfoDto.PublicWindowPosition.FromDto();

                // 所有字库是否为矢量字库？
                this.IsVectorFont = extendedPropertyInfoDto.IsVectorFont;

                // 所有图库是否为矢量图库？
                this.IsVectorGraphic = extendedPropertyInfoDto.IsVectorGraphic;

                // 是否使用压缩图库。
                this.IsUserBmpCompress = extendedPropertyInfoDto.IsUserBmpCompress;

                // 试用功能。
                this.IsTrialFun = extendedPropertyInfoDto.IsTrialFun;

                // 限制方式 。
                this.TrialLimit = extendedPropertyInfoDto.TrialLimit.FromDto();

                // 试用截止日期。
                if (extendedPropertyInfoDto.TrialDeadline != null)
                {
                    // The child address is rebuilt only when the DTO has one; otherwise the
                    // instance this object already holds is kept.
                    this.TrialDeadline = FenviDor.Models.HMI.AddressInfo.FetchAsChild(extendedPropertyInfoDto.TrialDeadline);
                }

                // 提醒日期。
                this.RemindDate = extendedPropertyInfoDto.RemindDate;

                // 授权方式。
                this.AuthorizedWay = extendedPropertyInfoDto.AuthorizedWay.FromDto();

                // 产品ID。
                this.ProductID = extendedPropertyInfoDto.ProductID;

                // 试用时长。
                if (extendedPropertyInfoDto.TrialHours != null)
                {
                    this.TrialHours = FenviDor.Models.HMI.AddressInfo.FetchAsChild(extendedPropertyInfoDto.TrialHours);
                }

                // 提醒小时数。
                this.RemindHours = extendedPropertyInfoDto.RemindHours;

                // 提前提醒操作。
                if (extendedPropertyInfoDto.RemindAction != null)
                {
                    // Each action child is rebuilt only when the file contains it; a missing
                    // action leaves the current property value unchanged.
                    this.RemindAction = ExtendedPropertyAction.FetchAsChild(extendedPropertyInfoDto.RemindAction);
                }

                // 到期操作。
                if (extendedPropertyInfoDto.DeferredAction != null)
                {
                    this.DeferredAction = ExtendedPropertyAction.FetchAsChild(extendedPropertyInfoDto.DeferredAction);
                }

                // 授权操作。
                if (extendedPropertyInfoDto.AuthorizedAction != null)
                {
                    this.AuthorizedAction = ExtendedPropertyAction.FetchAsChild(extendedPropertyInfoDto.AuthorizedAction);
                }

                // 默认采用水平滑移。
                this.IsDefaultHorizontalSlide = extendedPropertyInfoDto.IsDefaultHorizontalSlide;

                // 慢开方式。
                this.IsDefaultSlowIn = extendedPropertyInfoDto.IsDefaultSlowIn;

                // 慢关方式。
                this.IsDefaultSlowOut = extendedPropertyInfoDto.IsDefaultSlowOut;

                // 默认采用滑动。
                this.IsDefaultSlidingAround = extendedPropertyInfoDto.IsDefaultSlidingAround;

                // InitDisplayType is still copied, even though the version 13 step above has
                // already mapped it into the separate flags.
                this.InitDisplayType = extendedPropertyInfoDto.InitDisplayType.FromDto();

                this.IsShowErrorIcon = extendedPropertyInfoDto.IsShowErrorIcon;

                // 历史记录的保存设置
                if (extendedPropertyInfoDto.Version < 2)
                {
                    // Files before version 2 had no history settings. A default is built with the
                    // HMI target, bit clean and warning registers and a LOG subdirectory, and is
                    // then limited to 1000 items with auto delete.
                    var historyDataSaveInfoDto = new HistoryDataSaveInfoDto
                    {
                        Target = HistoryDataSaveTargetDto.HMI,
                        CleanRegister = AddressInfoDto.GetBitAddress(),
                        WarningRegister = AddressInfoDto.GetBitAddress(),
                        SubDirectoryName = "LOG",
                    };

                    // HistoryDataSaveInfo on the right-hand side names the type, so FetchAsChild
                    // is its static factory. The result replaces the property before the limit
                    // values are set on it.
                    HistoryDataSaveInfo = HistoryDataSaveInfo.FetchAsChild(historyDataSaveInfoDto);
                    HistoryDataSaveInfo.HistoryDataSaveLimitType = HistoryDataSaveLimitType.Items;
                    HistoryDataSaveInfo.MaxItems = 1000;
                    HistoryDataSaveInfo.IsAutoDelete = true;
                }
                else
                {
                    if (extendedPropertyInfoDto.HistoryDataSaveInfo != null)
                    {
                        this.HistoryDataSaveInfo = HistoryDataSaveInfo.FetchAsChild(extendedPropertyInfoDto.HistoryDataSaveInfo);
                    }

                    // Files of versions 2 to 7 that limited history by days are switched to the
                    // item limit, with the same 1000 items and auto delete. Item-limited files
                    // keep their settings, and version 8 and later are left as stored.
                    if (extendedPropertyInfoDto.Version < 8 && HistoryDataSaveInfo.HistoryDataSaveLimitType == HistoryDataSaveLimitType.Days)
                    {
                        HistoryDataSaveInfo.HistoryDataSaveLimitType = HistoryDataSaveLimitType.Items;
                        HistoryDataSaveInfo.MaxItems = 1000;
                        HistoryDataSaveInfo.IsAutoDelete = true;
                    }
                }

                // 屏幕截图的方式。
                this.IsDefaultScreenCapture = extendedPropertyInfoDto.IsDefaultScreenCapture;

                // 是否记录用户信息
                this.IsRecordUserInfo = extendedPropertyInfoDto.IsRecordUserInfo;

                // 显示语言。
                this.DisplayLanguage = extendedPropertyInfoDto.DisplayLanguage;

                // 是否使用文本库
                this.IsUseTextLib = extendedPropertyInfoDto.IsUseTextLib;

                // 记录用户授权成功
                this.IsRecordUserLevelSuccess = extendedPropertyInfoDto.IsRecordUserLevelSuccess;
                // Text dictionaries are wrapped into collections only when present; pre-version-6
                // files always have them because of the upgrade above.
                if (extendedPropertyInfoDto.UserLevelSuccessText != null)
                {
                    this.UserLevelSuccessText = LocalizedLanguageTextCollection.FetchAsChild(extendedPropertyInfoDto.UserLevelSuccessText);
                }

                // The text id is copied even when the text dictionary is absent, since ids and
                // texts are independent fields in the DTO.
                this.UserLevelSuccessTextId = extendedPropertyInfoDto.UserLevelSuccessTextId;

                // 记录用户授权失败
                this.IsRecordUserLevelFailed = extendedPropertyInfoDto.IsRecordUserLevelFailed;
                if (extendedPropertyInfoDto.UserLevelFailedText != null)
                {
                    this.UserLevelFailedText = LocalizedLanguageTextCollection.FetchAsChild(extendedPropertyInfoDto.UserLevelFailedText);
                }

                this.UserLevelFailedTextId = extendedPropertyInfoDto.UserLevelFailedTextId;

                // 记录用户登录成功
                this.IsRecordUserLoginSuccess = extendedPropertyInfoDto.IsRecordUserLoginSuccess;
                if (extendedPropertyInfoDto.UserLoginSuccessText != null)
                {
                    this.UserLoginSuccessText = LocalizedLanguageTextCollection.FetchAsChild(extendedPropertyInfoDto.UserLoginSuccessText);
                }

                this.UserLoginSuccessTextId = extendedPropertyInfoDto.UserLoginSuccessTextId;

                // 记录用户登录失败
                this.IsRecordUserLoginFailed = extendedPropertyInfoDto.IsRecordUserLoginFailed;
                if (extendedPropertyInfoDto.UserLoginFailedText != null)
                {
                    this.UserLoginFailedText = LocalizedLanguageTextCollection.FetchAsChild(extendedPropertyInfoDto.UserLoginFailedText);
                }

                this.UserLoginFailedTextId = extendedPropertyInfoDto.UserLoginFailedTextId;

                // 记录用户退出
                this.IsRecordLogout = extendedPropertyInfoDto.IsRecordLogout;
                if (extendedPropertyInfoDto.UserLogoutText != null)
                {
                    this.UserLogoutText = LocalizedLanguageTextCollection.FetchAsChild(extendedPropertyInfoDto.UserLogoutText);
                }

                this.UserLogoutTextId = extendedPropertyInfoDto.UserLogoutTextId;

                // 是否显示输出值和标签
                this.IsShowValueAndLabel = extendedPropertyInfoDto.IsShowValueAndLabel;

                // 签定地址，文本型
                this.SignAddress = extendedPropertyInfoDto.SignAddress != null
                    ? CharAddressInfo.FetchAsChild(extendedPropertyInfoDto.SignAddress)
                    : CharAddressInfo.CreateAsChild();

                // 是否使用签名地址
                this.IsUseSignAddress = extendedPropertyInfoDto.IsUseSignAddress;

                // 保存的介质
                this.IsUseSaveMedium = extendedPropertyInfoDto.IsUseSaveMedium;
                // SaveTarget goes through FromDto, the same conversion pattern used for the other
                // enum values above.
                this.SaveTarget = extendedPropertyInfoDto.SaveTarget.FromDto();

                // 是否不显示
                this.IsNeverDisplay = extendedPropertyInfoDto.IsNeverDisplay;

                // 是否显示首状态
                this.IsDisplayFirstStatus = extendedPropertyInfoDto.IsDisplayFirstStatus;

                // 是否显示第0状态
                this.IsDisplayZero = extendedPropertyInfoDto.IsDisplayZero;

                // 是否按天存储
                this.IsDbSavedEveryDay = extendedPropertyInfoDto.IsDbSavedEveryDay;

                // 是否禁用操作记录
                this.IsOperationRecordDisable = extendedPropertyInfoDto.IsOperationRecordDisable;

                // 设置操作记录的相关配置
                this.OperationRecordInfoInstance.HistoryDataSaveInfo = HistoryDataSaveInfo;
                // OperationRecordInfo receives the same HistoryDataSaveInfo and SignAddress
                // references, so edits through it change these children directly. The flag values,
                // by contrast, are copied.
                this.OperationRecordInfoInstance.IsShowValueAndLabel = IsShowValueAndLabel;
                this.OperationRecordInfoInstance.IsUseSignAddress = IsUseSignAddress;
                this.OperationRecordInfoInstance.SignAddress = SignAddress;
                // The inversion here matches the one in SaveTo: IsUseOperationRecord is the
                // negation of IsOperationRecordDisable.
                this.OperationRecordInfoInstance.IsUseOperationRecord = !IsOperationRecordDisable;
                // OperationRecordInfo always gets language 1 here, regardless of the
                // DisplayLanguage loaded above.
                this.OperationRecordInfoInstance.DisplayLanguage = 1;
                // OperationRecordInfo is handed a delegate to OperationRecordPropertyChanged. Each
                // callback flips IsOperationRecordUpdate on this object.
                this.OperationRecordInfoInstance.OperationRecordPropertyChanged = this.OperationRecordPropertyChanged;
            }
        }

        /// <summary>
        /// 保存配置到VO对象。
        /// </summary>
        /// <returns>扩展属性配置VO对象。</returns>
        private ExtendedPropertyInfoDto SaveTo()
        {
            // 输出窗口的位置。
            var extendedPropertyInfoDto = new ExtendedPropertyInfoDto
            {
                PublicWindowPosition = this.PublicWindowPosition.ToDto(),

                // 所有字库是否为矢量字库？
                IsVectorFont = this.IsVectorFont,

                // 所有图库是否为矢量图库？
                IsVectorGraphic = this.IsVectorGraphic,

                // 是否使用压缩图库。
                IsUserBmpCompress = this.IsUserBmpCompress,

                // 试用功能。
                IsTrialFun = this.IsTrialFun,

                // 限制方式 。
                TrialLimit = this.TrialLimit.ToDto(),

                // 默认采用水平滑移。
                IsDefaultHorizontalSlide = this.IsDefaultHorizontalSlide,

                // 慢开方式。
                IsDefaultSlowIn = this.IsDefaultSlowIn,

                // 慢关方式。
                IsDefaultSlowOut = this.IsDefaultSlowOut,

                // 默认采用滑动。
                IsDefaultSlidingAround = this.IsDefaultSlidingAround,

                // 屏幕截图的方式。
                IsDefaultScreenCapture = this.IsDefaultScreenCapture,

                // 组件的初始显示类型。
                InitDisplayType = this.InitDisplayType.ToDto(),

                // 通讯错误组件中显示红色标志?
                IsShowErrorIcon = this.IsShowErrorIcon,

                // 保存的介质
                IsUseSaveMedium = this.IsUseSaveMedium,
                SaveTarget = this.SaveTarget.ToDto(),

                // 是否不显示
                IsNeverDisplay = this.IsNeverDisplay,

                // 是否显示首状态
                IsDisplayFirstStatus = this.IsDisplayFirstStatus,

                // 是否显示第0状态
                IsDisplayZero = this.IsDisplayZero,

                // 是否按天存储
                IsDbSavedEveryDay = this.IsDbSavedEveryDay
            };

            // 操作记录相关配置
            this.HistoryDataSaveInfo = this.OperationRecordInfoInstance.HistoryDataSaveInfo;
            // Settings edited through OperationRecordInfo are pulled back into this object before
            // the writes that follow. The DTO therefore receives HistoryDataSaveInfo,
            // IsShowValueAndLabel, SignAddress and the signing flag as OperationRecordInfo holds
            // them. The DTO initializer above does not include these fields, so the pull must stay
            // ahead of their writes below.
            this.IsShowValueAndLabel = this.OperationRecordInfoInstance.IsShowValueAndLabel;
            this.IsUseSignAddress = this.OperationRecordInfoInstance.IsUseSignAddress;
            this.SignAddress = this.OperationRecordInfoInstance.SignAddress;
            // This is the reverse of the mapping in LoadFromDto: a true IsUseOperationRecord
            // becomes a false IsOperationRecordDisable.
            this.IsOperationRecordDisable = !this.OperationRecordInfoInstance.IsUseOperationRecord;
            // SaveOperationRecordData runs on every save, before the rest of the DTO has been
            // filled.
            this.OperationRecordInfoInstance.SaveOperationRecordData();
            if (this.TrialDeadline != null)
            {
                // Each child writes into an existing DTO through Save. The freshly initialized DTO
                // has no child DTO here, so one is created first.
                if (extendedPropertyInfoDto.TrialDeadline == null)
                {
                    extendedPropertyInfoDto.TrialDeadline = new AddressInfoDto();
                }

                this.TrialDeadline.Save(extendedPropertyInfoDto.TrialDeadline);
            }

            // 提醒日期。
            extendedPropertyInfoDto.RemindDate = this.RemindDate;

            // 授权方式。
            extendedPropertyInfoDto.AuthorizedWay = this.AuthorizedWay.ToDto();

            // 产品ID。
            extendedPropertyInfoDto.ProductID = this.ProductID;

            // 试用时长。
            if (this.TrialHours != null)
            {
                if (extendedPropertyInfoDto.TrialHours == null)
                {
                    extendedPropertyInfoDto.TrialHours = new AddressInfoDto();
                }

                this.TrialHours.Save(extendedPropertyInfoDto.TrialHours);
            }

            // 提醒小时数。
            extendedPropertyInfoDto.RemindHours = this.RemindHours;

            // 提前提醒操作。
            if (this.RemindAction != null)
            {
                // The same create-then-Save pattern applies to all three action children; a null
                // action leaves its DTO field null.
                if (extendedPropertyInfoDto.RemindAction == null)
                {
                    extendedPropertyInfoDto.RemindAction = new ExtendedPropertyActionDto();
                }

                this.RemindAction.Save(extendedPropertyInfoDto.RemindAction);
            }

            // 到期操作。
            if (this.DeferredAction != null)
            {
                if (extendedPropertyInfoDto.DeferredAction == null)
                {
                    extendedPropertyInfoDto.DeferredAction = new ExtendedPropertyActionDto();
                }

                this.DeferredAction.Save(extendedPropertyInfoDto.DeferredAction);
            }

            // 授权操作。
            if (this.AuthorizedAction != null)
            {
                if (extendedPropertyInfoDto.AuthorizedAction == null)
                {
                    extendedPropertyInfoDto.AuthorizedAction = new ExtendedPropertyActionDto();
                }

                this.AuthorizedAction.Save(extendedPropertyInfoDto.AuthorizedAction);
            }

            // 历史记录的保存设置
            if (this.HistoryDataSaveInfo != null)
            {
                if (extendedPropertyInfoDto.HistoryDataSaveInfo == null)
                {
                    extendedPropertyInfoDto.HistoryDataSaveInfo = new HistoryDataSaveInfoDto();
                }

                // The history settings are written first, and the flag below may then override one
                // field of the written DTO.
                this.HistoryDataSaveInfo.Save(extendedPropertyInfoDto.HistoryDataSaveInfo);

                // 礼品
                if (isSaveAsCsvDisabled)
                {
                    // When the static flag set in Save is on, CSV output is forced off in the
                    // written DTO only. The in-memory HistoryDataSaveInfo keeps its own
                    // IsSaveAsCsv value.
                    extendedPropertyInfoDto.HistoryDataSaveInfo.IsSaveAsCsv = false;
                }
            }

            // 是否记录用户信息
            extendedPropertyInfoDto.IsRecordUserInfo = this.IsRecordUserInfo;

            // 显示语言。
            extendedPropertyInfoDto.DisplayLanguage = this.DisplayLanguage;

            // 是否使用文本库
            extendedPropertyInfoDto.IsUseTextLib = this.IsUseTextLib;

            // 记录用户授权成功
            extendedPropertyInfoDto.IsRecordUserLevelSuccess = this.IsRecordUserLevelSuccess;
            // Each log event writes its flag and text id unconditionally, and writes its texts
            // only when the collection exists.
            extendedPropertyInfoDto.UserLevelSuccessTextId = this.UserLevelSuccessTextId;
            if (this.UserLevelSuccessText != null)
            {
                if (extendedPropertyInfoDto.UserLevelSuccessText == null)
                {
                    // The dictionary capacity is sized from the collection count, and the
                    // collection then writes its entries into it.
                    extendedPropertyInfoDto.UserLevelSuccessText = new Dictionary<int, string>(this.UserLevelSuccessText.Count);
                }

                this.UserLevelSuccessText.Save(extendedPropertyInfoDto.UserLevelSuccessText);
            }

            // 记录用户授权失败
            extendedPropertyInfoDto.IsRecordUserLevelFailed = this.IsRecordUserLevelFailed;
            extendedPropertyInfoDto.UserLevelFailedTextId = this.UserLevelFailedTextId;
            if (this.UserLevelFailedText != null)
            {
                if (extendedPropertyInfoDto.UserLevelFailedText == null)
                {
                    extendedPropertyInfoDto.UserLevelFailedText = new Dictionary<int, string>(this.UserLevelFailedText.Count);
                }

                this.UserLevelFailedText.Save(extendedPropertyInfoDto.UserLevelFailedText);
            }

            // 记录用户登录成功
            extendedPropertyInfoDto.IsRecordUserLoginSuccess = this.IsRecordUserLoginSuccess;
            extendedPropertyInfoDto.UserLoginSuccessTextId = this.UserLoginSuccessTextId;
            if (this.UserLoginSuccessText != null)
            {
                if (extendedPropertyInfoDto.UserLoginSuccessText == null)
                {
                    extendedPropertyInfoDto.UserLoginSuccessText = new Dictionary<int, string>(this.UserLoginSuccessText.Count);
                }

                this.UserLoginSuccessText.Save(extendedPropertyInfoDto.UserLoginSuccessText);
            }

            // 记录用户登录失败
            extendedPropertyInfoDto.IsRecordUserLoginFailed = this.IsRecordUserLoginFailed;
            extendedPropertyInfoDto.UserLoginFailedTextId = this.UserLoginFailedTextId;
            if (this.UserLoginFailedText != null)
            {
                if (extendedPropertyInfoDto.UserLoginFailedText == null)
                {
                    extendedPropertyInfoDto.UserLoginFailedText = new Dictionary<int, string>(this.UserLoginFailedText.Count);
                }

                this.UserLoginFailedText.Save(extendedPropertyInfoDto.UserLoginFailedText);
            }

            // 记录用户退出
            extendedPropertyInfoDto.IsRecordLogout = this.IsRecordLogout;
            extendedPropertyInfoDto.UserLogoutTextId = this.UserLogoutTextId;
            if (this.UserLogoutText != null)
            {
                if (extendedPropertyInfoDto.UserLogoutText == null)
                {
                    extendedPropertyInfoDto.UserLogoutText = new Dictionary<int, string>(this.UserLogoutText.Count);
                }

                this.UserLogoutText.Save(extendedPropertyInfoDto.UserLogoutText);
            }

            // 线条样式。
            if (LineStyle != null)
            {
                // The dash box settings are written only together with a LineStyle. On reload, a
                // version 14 file without LineStyle leaves these properties as the object already
                // had them.
                extendedPropertyInfoDto.ShowEnableCheckDash = ShowEnableCheckDash;
                extendedPropertyInfoDto.ShowUserCanChange = ShowUserCanChange;
                extendedPropertyInfoDto.GraphicsDashBoxType = this.GraphicsDashBoxType;

                if (extendedPropertyInfoDto.LineStyle == null)
                {
                    extendedPropertyInfoDto.LineStyle = new ExtendedGraphicsDashStyleDto();
                }

                LineStyle.Save(extendedPropertyInfoDto.LineStyle);
            }

            // 是否显示输出值和标签
            extendedPropertyInfoDto.IsShowValueAndLabel = IsShowValueAndLabel;

            // 签定地址，文本型
            if (this.SignAddress != null)
            {
                if (extendedPropertyInfoDto.SignAddress == null)
                {
                    // A default CharAddressInfoDto is created first so the child has a target to
                    // write into.
                    extendedPropertyInfoDto.SignAddress = CharAddressInfoDto.Default();
                }

                this.SignAddress.Save(extendedPropertyInfoDto.SignAddress);
            }

            // 是否使用签名地址
            extendedPropertyInfoDto.IsUseSignAddress = IsUseSignAddress;
            // IsOperationRecordDisable was refreshed from OperationRecordInfo at the top of this
            // method, so the inverted flag saved here reflects OperationRecordInfo.
            extendedPropertyInfoDto.IsOperationRecordDisable = IsOperationRecordDisable;
            // The version written must equal the highest upgrade threshold in LoadFromDto, which
            // is Version < 14. A new upgrade step needs this number raised as well, or freshly
            // saved files would be upgraded again on every load.
            extendedPropertyInfoDto.Version = 14;
            return extendedPropertyInfoDto;
        }

        /// <summary>
        /// 操作记录相关配置变化。
        /// </summary>
        protected void OperationRecordPropertyChanged()
        {
            // Flipping the value guarantees that SetProperty always sees a different value, so
            // every callback raises a change, whichever value it held before.
            this.IsOperationRecordUpdate = !IsOperationRecordUpdate;
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // The base runs first, and the follow-up assignments below then run their own
            // SetProperty calls.
            base.PropertyHasChanged(property);
            if (property.Equals(IsTrialFunProperty))
            {
                // The three action children follow the trial flag. All three must be set, as
                // Child_Create does, before IsTrialFun changes.
                this.RemindAction.IsEnable = this.IsTrialFun;
                this.DeferredAction.IsEnable = this.IsTrialFun;
                this.AuthorizedAction.IsEnable = this.IsTrialFun;
            }

            // Example: with IsDisplayZero and IsDisplayFirstStatus both true, setting
            // IsNeverDisplay to true clears both. Clearing them does not re-enter these branches,
            // because each branch needs its flag to be true.
            if (property == IsNeverDisplayProperty && IsNeverDisplay)
            {
                IsDisplayZero = false;
                IsDisplayFirstStatus = false;
            }

            if (property == IsDisplayFirstStatusProperty && IsDisplayFirstStatus)
            {
                // Choosing first-status display turns off never-display, while IsDisplayZero is
                // left as it is.
                IsNeverDisplay = false;
            }

            if (property == IsDisplayZeroProperty && IsDisplayZero)
            {
                // Choosing zero-state display also turns off never-display, which keeps the three
                // flags consistent.
                IsNeverDisplay = false;
            }
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // The base relations are kept. The five text ids are then registered as TextLib
            // references under the same three flags that IsPropertyEffective and
            // CheckTextLibIdValidRule use, and SignAddress is registered as an Address reference
            // gated by IsUseSignAddress.
            base.InitializeReferenceRelations(referenceRelations);

            // 记录用户授权成功
            referenceRelations.Add(new ReferenceRelationInfo(UserLevelSuccessTextIdProperty, new[] { IsRecordUserInfoProperty, IsUseTextLibProperty, IsRecordUserLevelSuccessProperty }, ReferenceTypes.TextLib));

            // 记录用户授权失败
            referenceRelations.Add(new ReferenceRelationInfo(UserLevelFailedTextIdProperty, new[] { IsRecordUserInfoProperty, IsUseTextLibProperty, IsRecordUserLevelFailedProperty }, ReferenceTypes.TextLib));

            // 记录用户登录成功
            referenceRelations.Add(new ReferenceRelationInfo(UserLoginSuccessTextIdProperty, new[] { IsRecordUserInfoProperty, IsUseTextLibProperty, IsRecordUserLoginSuccessProperty }, ReferenceTypes.TextLib));

            // 记录用户登录失败
            referenceRelations.Add(new ReferenceRelationInfo(UserLoginFailedTextIdProperty, new[] { IsRecordUserInfoProperty, IsUseTextLibProperty, IsRecordUserLoginFailedProperty }, ReferenceTypes.TextLib));

            // 记录用户退出
            referenceRelations.Add(new ReferenceRelationInfo(UserLogoutTextIdProperty, new[] { IsRecordUserInfoProperty, IsUseTextLibProperty, IsRecordLogoutProperty }, ReferenceTypes.TextLib));

            // 签定地址
            referenceRelations.Add(new ReferenceRelationInfo(SignAddressProperty, IsUseSignAddressProperty, ReferenceTypes.Address));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == UserLevelSuccessTextIdProperty)
            {
                // All three flags must be true. Example: with IsRecordUserInfo true, IsUseTextLib
                // false and IsRecordUserLevelSuccess true, the text id is not effective.
                return IsRecordUserInfo && IsUseTextLib && IsRecordUserLevelSuccess;
            }

            if (property == UserLevelFailedTextIdProperty)
            {
                return IsRecordUserInfo && IsUseTextLib && IsRecordUserLevelFailed;
            }

            if (property == UserLoginSuccessTextIdProperty)
            {
                return IsRecordUserInfo && IsUseTextLib && IsRecordUserLoginSuccess;
            }

            if (property == UserLoginFailedTextIdProperty)
            {
                return IsRecordUserInfo && IsUseTextLib && IsRecordUserLoginFailed;
            }

            if (property == UserLogoutTextIdProperty)
            {
                return IsRecordUserInfo && IsUseTextLib && IsRecordLogout;
            }

            if (property == SignAddressProperty)
            {
                // The sign address counts as effective only while signing is enabled, which
                // matches its reference relation and its lambda rule.
                return IsUseSignAddress;
            }

            // Properties not listed above fall back to the base decision.
            return base.IsPropertyEffective(property);
        }

        protected override void Child_Create()
        {
            // New objects are filled under BypassPropertyChecks with defaults: window position Up,
            // RemindDate 10, RemindHours 100 and ProductID "00000000". These defaults pass the
            // ProductID rule.
            using (this.BypassPropertyChecks)
            {
                // 输出窗口的位置。
                this.PublicWindowPosition = ExtendedPropertyPublicWindowPositionType.Up;

                // 试用截止日期。
                this.TrialDeadline = FenviDor.Models.HMI.AddressInfo.CreateAsChild();
                // Both trial addresses are fixed to Bit with the type picker hidden. Child_Fetch
                // reapplies the same values after loading, so a file cannot change them.
                this.TrialDeadline.DataType = DataType.Bit;
                this.TrialDeadline.DataTypeIsVisible = false;

                // 提前提示。
                this.RemindDate = 10;

                // 试用小时数。
                this.TrialHours = FenviDor.Models.HMI.AddressInfo.CreateAsChild();
                this.TrialHours.DataType = DataType.Bit;
                this.TrialHours.DataTypeIsVisible = false;
                // The hours address is limited to a single register, and Child_Fetch sets the same
                // count again after loading.
                this.TrialHours.RegCount = 1;

                // 提前提醒小时数。
                this.RemindHours = 100;

                // 产品ID。
                this.ProductID = "00000000";

                // 提前提醒操作。
                this.RemindAction = ExtendedPropertyAction.CreateAsChild();

                // 到期操作。
                this.DeferredAction = ExtendedPropertyAction.CreateAsChild();

                // 授权操作。
                this.AuthorizedAction = ExtendedPropertyAction.CreateAsChild();

                // sign (before EventBind, which listens to it)
                this.SignAddress = CharAddressInfo.CreateAsChild();

                // 设置光口读写寄存器的来源。
                this.SetPortRegister();

                // 事件绑定。
                this.EventBind();

                // 操作记录的保存设置
                this.HistoryDataSaveInfo = HistoryDataSaveInfo.CreateAsChild();
                // The history defaults are a LOG subdirectory and word-sized clean and warning
                // registers. The version 2 upgrade path in LoadFromDto builds bit addresses for
                // these registers instead.
                this.HistoryDataSaveInfo.SubDirectoryName = "LOG";
                this.HistoryDataSaveInfo.CleanRegister.AddressType = AddressType.Word;
                this.HistoryDataSaveInfo.WarningRegister.AddressType = AddressType.Word;
                // Only HistoryDataSaveInfo is handed to OperationRecordInfo here. The other
                // mirrored fields and the change callback are assigned only in LoadFromDto.
                this.OperationRecordInfoInstance.HistoryDataSaveInfo = HistoryDataSaveInfo;

                // 组件的初始显示类型。
                this.InitDisplayType = ComponentInitDisplayType.NeverDisplay;

                // 记录用户授权成功
                this.UserLevelSuccessText = LocalizedLanguageTextCollection.CreateAsChild();

                // 记录用户授权失败
                this.UserLevelFailedText = LocalizedLanguageTextCollection.CreateAsChild();

                // 记录用户登录成功
                this.UserLoginSuccessText = LocalizedLanguageTextCollection.CreateAsChild();

                // 记录用户登录失败
                this.UserLoginFailedText = LocalizedLanguageTextCollection.CreateAsChild();

                // 记录用户退出
                this.UserLogoutText = LocalizedLanguageTextCollection.CreateAsChild();
                
                // line
                ShowEnableCheckDash = true;
                ShowUserCanChange = false;
                GraphicsDashBoxType = GraphicsDashBoxType.ForLine;
                // A new object starts with the dash box shown, not user-changeable, ForLine, and a
                // freshly created line style.
                this.LineStyle = GraphicsDashStyleInfo.CreateAsChild();
            }

            // The base creation runs after every child exists.
            base.Child_Create();
        }

        /// <summary>
        /// 读取本地数据为组态内存对象状态。
        /// </summary>
        /// <param name="fileName">文件全名。</param>
        [Obfuscation]
        protected override void Child_Fetch(string fileName)
        {
            // The base fetch runs first, then the DTO is read from the same file and applied
            // through LoadFromDto, including all version upgrades.
            base.Child_Fetch(fileName);
            // A DTO that loads as null makes LoadFromDto throw ArgumentNullException, which ends
            // the fetch.
            this.LoadFromDto(DataContractSerializerHelper.LoadDto<ExtendedPropertyInfoDto>(fileName));
            using (this.BypassPropertyChecks)
            {
                // 试用截止日期。
                this.TrialDeadline.DataType = DataType.Bit;
                // These address settings are reapplied after loading, so whatever the file held
                // for data type, visibility and register count is overridden.
                this.TrialDeadline.DataTypeIsVisible = false;

                // 试用小时数。
                this.TrialHours.DataType = DataType.Bit;
                this.TrialHours.DataTypeIsVisible = false;
                // SetPortRegister and EventBind run after the loaded children are in place, so the
                // handlers attach to the loaded instances.
                this.TrialHours.RegCount = 1;

                // 设置光口读写寄存器的来源。
                this.SetPortRegister();

                // 事件绑定。
                this.EventBind();
            }
        }

        /// <summary>
        /// 将组态对象保存到本地。
        /// </summary>
        /// <param name="fileName">要保存到的完整的文件名。</param>
        protected override void Save(string fileName)
        {
            // 判断一下礼品机型
            var hmiConfigId = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.GetLocalDevice().TryGetConfiguration()?.Id;
            // When there is no current project or no configuration id, the static flag keeps the
            // value from an earlier save.
            if (hmiConfigId != null)
            {
                // A null configuration turns the flag off, and only a configuration with Limfun
                // set turns it on.
                HMIConfig hmiConfig = HMIConfigCollection.Instance.GetHmiConfig(hmiConfigId.Value);
                // The flag follows whether the local device's configuration has Limfun set. It is
                // static, so it applies to every instance of this class.
                isSaveAsCsvDisabled = hmiConfig != null && hmiConfig.Limfun;
            }

            // SaveTo also pulls values back from OperationRecordInfo and calls
            // SaveOperationRecordData, so this call changes the object as well as writing the
            // file.
            DataContractSerializerHelper.SaveDto(this.SaveTo(), fileName);
            PerfLog.AddPerfLog("Save ExtendedPropertyConfigInfo", LogType.PerfLog);
            // The performance log entry and the ExtendedProperty build item are only reached when
            // SaveDto returns normally.
            BuildQueueService.AddBuildItem(BuildItemType.ExtendedProperty);
        }
    }
}
