/*
 * Holds the editable settings of a web camera component and copies them to and from a
 * WebCameraNormalDto. The settings are login credentials, a network endpoint, an RTSP source, and
 * several feature switches that are each paired with a device address. New instances come from
 * CreateAsChild, which runs Child_Create to fill in defaults, or from FetchAsChild, which runs
 * Child_Fetch to copy a DTO; Save writes the current state back into a DTO. Both loading paths
 * assign properties with property checks bypassed, so the rules registered in CustomRule only act
 * on later edits. Those rules keep two pairs of switches opposite each other, validate the
 * credentials and the RTSP address, and require a device address with an abbreviation whenever its
 * switch is on.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using ContinuousLinq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.WebCameraPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.WebCameraPart
{
    ///<summary>
    /// 视频组件模型
    ///</summary>
    [Serializable]
    public class WebCameraNormalInfo : XmlModelBase<WebCameraNormalInfo>, IWebCameraNormalModel
    {
        #region Xml Properties

        /// <summary>
        /// 使用默认配置
        /// </summary>
        public static readonly PropertyInfo<bool> UseDefaultConfigProperty =
            RegisterProperty<bool>(c => c.UseDefaultConfig);

        /// <summary>
        /// 使用默认配置
        /// </summary>
        public bool UseDefaultConfig
        {
            // Kept opposite to UseRtspConfig by the rules in CustomRule. While it is true, the
            // UserName, UserPwd and RegisterAddress rules report errors; while it is false, those
            // rules pass whatever the values are.
            get { return GetProperty(UseDefaultConfigProperty); }
            set { SetProperty(UseDefaultConfigProperty, value); }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public static readonly PropertyInfo<string> UserNameProperty =
            RegisterProperty<string>(c => c.UserName);

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            // Validated only while UseDefaultConfig is true: it must not be blank after trimming
            // and may hold at most 40 characters, counted before trimming.
            get { return GetProperty(UserNameProperty); }
            set { SetProperty(UserNameProperty, value); }
        }

        /// <summary>
        /// 用户密码
        /// </summary>
        public static readonly PropertyInfo<string> UserPwdProperty =
           RegisterProperty<string>(c => c.UserPwd);

        /// <summary>
        /// 用户密码
        /// </summary>
        public string UserPwd
        {
            // Validated only while UseDefaultConfig is true: it must not be blank after trimming,
            // must not contain '@', and may hold at most 40 characters.
            get { return GetProperty(UserPwdProperty); }
            set { SetProperty(UserPwdProperty, value); }
        }

        /// <summary>
        /// Ip
        /// </summary>
        public static readonly PropertyInfo<IPAddress> IpProperty =
            RegisterProperty<IPAddress>(c => c.Ip, RelationshipTypes.Child);

        /// <summary>
        /// Ip
        /// </summary>
        public IPAddress Ip
        {
            // Filled in by Child_Create and copied unchanged by Child_Fetch and Save. No rule in
            // this class checks it.
            get { return GetProperty(IpProperty); }
            set { SetProperty(IpProperty, value); }
        }

        /// <summary>
        /// 端口
        /// </summary>
        public static readonly PropertyInfo<int> PortProperty =
            RegisterProperty<int>(c => c.Port);

        /// <summary>
        /// 端口
        /// </summary>
        public int Port
        {
            // Defaults to 554 in Child_Create. It is copied unchanged to and from the DTO and has
            // no rule attached.
            get { return GetProperty(PortProperty); }
            set { SetProperty(PortProperty, value); }
        }

        /// <summary>
        /// 启用设定参数
        /// </summary>
        public static readonly PropertyInfo<bool> UseRegisterSetParameterProperty =
            RegisterProperty<bool>(c => c.UseRegisterSetParameter);

        /// <summary>
        /// 启用设定参数
        /// </summary>
        public bool UseRegisterSetParameter
        {
            // RegisterAddress is required only when both this switch and UseDefaultConfig are
            // true.
            get { return GetProperty(UseRegisterSetParameterProperty); }
            set { SetProperty(UseRegisterSetParameterProperty, value); }
        }

        /// <summary>
        /// 寄存器设定地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> RegisterAddressProperty =
            RegisterProperty<AddressInfo>(c => c.RegisterAddress);

        /// <summary>
        /// 寄存器设定地址
        /// </summary>
        public AddressInfo RegisterAddress
        {
            // Created in Child_Create as a Word address with Bool data type and with its data type
            // and label hidden. Its rules report an error when both UseDefaultConfig and
            // UseRegisterSetParameter are set but the address is null or has no abbreviation.
            get { return GetProperty(RegisterAddressProperty); }
            set { SetProperty(RegisterAddressProperty, value); }
        }

        /// <summary>
        /// Rtsp
        /// </summary>
        public static readonly PropertyInfo<bool> UseRtspConfigProperty =
            RegisterProperty<bool>(c => c.UseRtspConfig);

        /// <summary>
        /// Rtsp
        /// </summary>
        public bool UseRtspConfig
        {
            // The partner of UseDefaultConfig: setting either one makes the rules set the other to
            // the opposite value. While true, RtspAddress must be filled and DynamicRtspAddress is
            // checked when UseDynamicRtspSet is also on.
            get { return GetProperty(UseRtspConfigProperty); }
            set { SetProperty(UseRtspConfigProperty, value); }
        }

        /// <summary>
        /// Rtsp地址
        /// </summary>
        public static readonly PropertyInfo<string> RtspAddressProperty =
           RegisterProperty<string>(c => c.RtspAddress);

        /// <summary>
        /// Rtsp地址
        /// </summary>
        public string RtspAddress
        {
            // Checked only while UseRtspConfig is true: it must not be blank after trimming and
            // may hold at most 128 characters.
            get { return GetProperty(RtspAddressProperty); }
            set { SetProperty(RtspAddressProperty, value); }
        }

        /// <summary>
        /// 动态Rtsp设定
        /// </summary>
        public static readonly PropertyInfo<bool> UseDynamicRtspSetProperty =
            RegisterProperty<bool>(c => c.UseDynamicRtspSet);

        /// <summary>
        /// 动态Rtsp设定
        /// </summary>
        public bool UseDynamicRtspSet
        {
            // Together with UseRtspConfig, this makes DynamicRtspAddress a required address.
            get { return GetProperty(UseDynamicRtspSetProperty); }
            set { SetProperty(UseDynamicRtspSetProperty, value); }
        }

        /// <summary>
        /// 动态Rtsp地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> DynamicRtspAddressProperty =
            RegisterProperty<AddressInfo>(c => c.DynamicRtspAddress);

        /// <summary>
        /// 动态Rtsp地址
        /// </summary>
        public AddressInfo DynamicRtspAddress
        {
            // A Word address with String data type and a word count of 64, as set up in
            // Child_Create. It is required only when UseRtspConfig and UseDynamicRtspSet are both
            // on.
            get { return GetProperty(DynamicRtspAddressProperty); }
            set { SetProperty(DynamicRtspAddressProperty, value); }
        }
         

        /// <summary>
        /// 启用状态
        /// </summary>
        public static readonly PropertyInfo<bool> UseStateProperty =
            RegisterProperty<bool>(c => c.UseState);

        /// <summary>
        /// 启用状态
        /// </summary>
        public bool UseState
        {
            // When true, StateAddress must hold an address with an abbreviation.
            get { return GetProperty(UseStateProperty); }
            set { SetProperty(UseStateProperty, value); }
        }

        /// <summary>
        /// 状态地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> StateAddressProperty =
            RegisterProperty<AddressInfo>(c => c.StateAddress);

        /// <summary>
        /// 状态地址
        /// </summary>
        public AddressInfo StateAddress
        {
            // A Word address of Bool type that shares the ignored-device list with
            // RegisterAddress. A change inside it reruns its rule and raises a property change
            // through OnChildChanged.
            get { return GetProperty(StateAddressProperty); }
            set { SetProperty(StateAddressProperty, value); }
        }


        /// <summary>
        /// 截图功能是必须选取
        /// </summary>
        public static readonly PropertyInfo<bool> UseScreenshotProperty =
            RegisterProperty<bool>(c => c.UseScreenshotFunction);

        /// <summary>
        /// 截图功能是必须选取
        /// </summary>
        public bool UseScreenshotFunction
        {
            // Its registration is UseScreenshotProperty rather than a name matching the property.
            // Both ScreenshotFunctionAddress and RegisterSetLocationAddress depend on it, so
            // toggling it rechecks both addresses.
            get { return GetProperty(UseScreenshotProperty); }
            set { SetProperty(UseScreenshotProperty, value); }
        }

        /// <summary>
        /// 截图功能地址选取
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ScreenshotFunctionAddressProperty =
            RegisterProperty<AddressInfo>(c => c.ScreenshotFunctionAddress);

        /// <summary>
        /// 截图功能地址选取
        /// </summary>
        public AddressInfo ScreenshotFunctionAddress
        {
            // Required when UseScreenshotFunction is on. Child_Create sets only its address type,
            // leaving its data type and visibility flags at the AddressInfo defaults.
            get { return GetProperty(ScreenshotFunctionAddressProperty); }
            set { SetProperty(ScreenshotFunctionAddressProperty, value); }
        }


        /// <summary>
        /// 截图保存校验选路径/不勾为手动打开
        /// </summary>
        public static readonly PropertyInfo<bool> SaveSetLocationProperty =
            RegisterProperty<bool>(c => c.SaveSetLocation);

        /// <summary>
        /// 截图保存校验选路径/不勾为手动打开
        /// </summary>
        public bool SaveSetLocation
        {
            // Kept opposite to UseRegisterSetLocation by the two lambda rules near the end of
            // CustomRule. Child_Create starts it as true.
            get { return GetProperty(SaveSetLocationProperty); }
            set { SetProperty(SaveSetLocationProperty, value); }
        }

        /// <summary>
        /// 截图保存路径
        /// </summary>
        public static readonly PropertyInfo<HistoryDataSaveTarget> SaveTargetProperty =
            RegisterProperty<HistoryDataSaveTarget>(c => c.SaveTarget);

        /// <summary>
        /// 截图保存路径
        /// </summary>
        public HistoryDataSaveTarget SaveTarget
        {
            // Stored in the DTO in its DTO form: Save converts it with ToDto and Child_Fetch
            // converts it back with FromDto.
            get { return GetProperty(SaveTargetProperty); }
            set { SetProperty(SaveTargetProperty, value); }
        }

        /// <summary>
        /// 截图保存路径勾选启用寄存器设定
        /// </summary>
        public static readonly PropertyInfo<bool> UseRegisterSetLocationProperty =
           RegisterProperty<bool>(c => c.UseRegisterSetLocation);

        /// <summary>
        /// 截图保存路径勾选启用寄存器设定
        /// </summary>
        public bool UseRegisterSetLocation
        {
            // When on together with UseScreenshotFunction, RegisterSetLocationAddress must hold an
            // address with an abbreviation.
            get { return GetProperty(UseRegisterSetLocationProperty); }
            set { SetProperty(UseRegisterSetLocationProperty, value); }
        }

        /// <summary>
        /// 截图保存路径寄存器地址设定
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> RegisterSetLocationAddressProperty =
            RegisterProperty<AddressInfo>(c => c.RegisterSetLocationAddress);

        /// <summary>
        /// 截图保存路径寄存器地址设定
        /// </summary>
        public AddressInfo RegisterSetLocationAddress
        {
            // Rules registered through two dependencies, on UseScreenshotFunction and on
            // UseRegisterSetLocation, recheck this address when either switch flips. Both rules
            // require the two switches to be on before they report an error.
            get { return GetProperty(RegisterSetLocationAddressProperty); }
            set { SetProperty(RegisterSetLocationAddressProperty, value); }
        }

        /// <summary>
        /// 触发控制开关勾选
        /// </summary>
        public static readonly PropertyInfo<bool> UseControlProperty =
            RegisterProperty<bool>(c => c.UseControl);

        /// <summary>
        /// 触发控制开关勾选
        /// </summary>
        public bool UseControl
        {
            // When true, ControlAddress must hold an address with an abbreviation.
            get { return GetProperty(UseControlProperty); }
            set { SetProperty(UseControlProperty, value); }
        }

        /// <summary>
        /// 触发控制开关地址设定
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ControlAddressProperty =
           RegisterProperty<AddressInfo>(c => c.ControlAddress);

        /// <summary>
        /// 触发控制开关地址设定
        /// </summary>
        public AddressInfo ControlAddress
        {
            // Child_Create hides the address label, assigns the shared ignored-device list, and
            // turns on UseAddressReference and shows it.
            get { return GetProperty(ControlAddressProperty); }
            set { SetProperty(ControlAddressProperty, value); }
        }

        /// <summary>
        /// 允许丢帧勾选
        /// </summary>
        public static readonly PropertyInfo<bool> UseFrameDropProperty =
          RegisterProperty<bool>(c => c.UseFrameDrop);

        /// <summary>
        /// 允许丢帧勾选
        /// </summary>
        public bool UseFrameDrop
        {
            // Has no business rule. It is only defaulted to false and copied to and from the DTO.
            get { return GetProperty(UseFrameDropProperty); }
            set { SetProperty(UseFrameDropProperty, value); }
        }

        #endregion

        #region Recognized Properties

        /// <summary>
        /// Each explicit IWebCameraNormalModel member returns the same AddressInfo instance held in
        /// the matching property, typed as IWritableAddress, and returns null while that property
        /// is unset.
        /// </summary>
        IWritableAddress IWebCameraNormalModel.RegisterAddress
        {
            get { return RegisterAddress; }
        }


        IWritableAddress IWebCameraNormalModel.DynamicRtspAddress
        {
            get { return DynamicRtspAddress; }
        }
         

        IWritableAddress IWebCameraNormalModel.StateAddress
        {
            get { return StateAddress; }
        }
         

        IWritableAddress IWebCameraNormalModel.ScreenshotFunctionAddress
        {
            get { return ScreenshotFunctionAddress; }
        }


        IWritableAddress IWebCameraNormalModel.RegisterSetLocationAddress
        {
            get { return RegisterSetLocationAddress; }
        }


        IWritableAddress IWebCameraNormalModel.ControlAddress
        {
            get { return ControlAddress; }
        }

        #endregion

        /// <summary>
        /// 创建自身为子对象
        /// </summary>
        public static WebCameraNormalInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds the object as a child and runs Child_Create, so the
            // returned instance already carries the default settings and the six address children.
            return DataPortal.CreateChild<WebCameraNormalInfo>();
        }


        #region 重写检查规则方法

        /// <summary>
        ///     添加业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            #region 自定义规则

            // The custom rules are added before the base rules, so for the same property they are
            // registered ahead of anything the base class adds.
            CustomRule();

            #endregion

            base.AddBusinessRules();
        }

        /// <summary>
        /// Registers every rule of this class. Lambda rules that set a switch keep pairs of
        /// switches mutually exclusive. A Dependency(a, b) makes a change to a rerun the rules of
        /// b, so an address error appears or clears as soon as its enabling switch flips rather
        /// than only when the address itself is edited.
        /// </summary>
        private void CustomRule()
        {
            #region 默认配置自维护

            // Writes UseRtspConfig as the negation of UseDefaultConfig. For example, clearing
            // UseDefaultConfig sets UseRtspConfig to true; the UseRtspConfig rule then writes
            // false into UseDefaultConfig, which it already holds, so the pair settles.
            BusinessRules.AddRule(new Lambda(UseDefaultConfigProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;
                if (!web.UseDefaultConfig)
                {
                    web.UseRtspConfig = true;
                }
                else
                {
                    web.UseRtspConfig = false;
                }
            }));

            // The mirror of the rule above. Turning RTSP configuration on switches the default
            // configuration off, so exactly one of the two is true after any edit made through the
            // setters.
            BusinessRules.AddRule(new Lambda(UseRtspConfigProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;
                if (!web.UseRtspConfig)
                {
                    web.UseDefaultConfig = true;
                }
                else
                {
                    web.UseDefaultConfig = false;
                }
            }));

            #region 用户名

            // Flipping UseDefaultConfig reruns the UserName rule, so a blank name becomes an error
            // at the moment default configuration is turned on.
            BusinessRules.AddRule(new Dependency(UseDefaultConfigProperty, UserNameProperty));

            // Checks run in order and only the first failing branch adds an error. A name of three
            // spaces trims to empty and reports the not-empty message; a 41-character name passes
            // the trim test and reports the length message.
            BusinessRules.AddRule(new Lambda(UserNameProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;
                if (web.UseDefaultConfig)
                {
                    // Trim is applied only to the emptiness test; the length test below uses the
                    // untrimmed text.
                    if (string.IsNullOrEmpty(web.UserName.Trim()))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:Hmi.Mqtt.UserNameNotEmpty}"));
                    }
                    else if (web.UserName.Length > 40)
                    {

                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.User.name.can.be.up.to40.characters.long}"));

                    }
                }

            }));

            #endregion

            #region 用户密码

            // Toggling UseDefaultConfig also reruns the password rule, for the same reason as the
            // user name.
            BusinessRules.AddRule(new Dependency(UseDefaultConfigProperty, UserPwdProperty));

            // Branch order decides the message. An all-space password fails the empty test;
            // "ab@cd" fails the '@' test; a 41-character password without '@' fails only the
            // length test.
            BusinessRules.AddRule(new Lambda(UserPwdProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;
                if (web.UseDefaultConfig)
                {
                    if (string.IsNullOrEmpty(web.UserPwd.Trim()))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.UserLevelConfigPassWordValide}"));
                    }
                    else if (web.UserPwd.Contains("@"))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.WebCamera.The.camera.assword.does.not.allow.the.use.of.symbol}"));

                    }
                    else if (web.UserPwd.Length > 40)
                    {

                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Password.can.be.up.to.40.characters.long}"));
                    }
                }
            }));

            #endregion

            #region 寄存器设定地址

            // Together with the dependency on UseDefaultConfig below, this makes a change to
            // either of the two switches rerun the RegisterAddress rules.
            BusinessRules.AddRule(new Dependency(UseRegisterSetParameterProperty, RegisterAddressProperty));

            // Both lambdas on RegisterAddress test the same condition, so they share one outcome:
            // an error only when default configuration and register setting are both on.
            BusinessRules.AddRule(new Lambda(RegisterAddressProperty, t =>
            {
                var web = t.Target as WebCameraNormalInfo;
                if (web.UseDefaultConfig && web.UseRegisterSetParameter)
                {
                    // An address object that exists but has no abbreviation selected counts as
                    // missing, the same as a null address.
                    if (web.RegisterAddress == null || string.IsNullOrEmpty(web.RegisterAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }
                }
            }));



            // Dependency on the default-configuration switch, so clearing it removes a
            // RegisterAddress error left from an earlier check.
            BusinessRules.AddRule(new Dependency(UseDefaultConfigProperty, RegisterAddressProperty));

            BusinessRules.AddRule(new Lambda(RegisterAddressProperty, t =>
            {
                var web = t.Target as WebCameraNormalInfo;
                if (web.UseDefaultConfig && web.UseRegisterSetParameter)
                {
                    if (web.RegisterAddress == null || string.IsNullOrEmpty(web.RegisterAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }
                }
            }));

            #endregion

            #region Rtsp

            // Turning RTSP configuration on or off reruns the RtspAddress rule.
            BusinessRules.AddRule(new Dependency(UseRtspConfigProperty, RtspAddressProperty));

            // Only the first failing check adds an error. For example, an empty RtspAddress with
            // UseRtspConfig on reports the cannot-be-empty message, and a 129-character address
            // reports the length message.
            BusinessRules.AddRule(new Lambda(RtspAddressProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;
                if (web.UseRtspConfig)
                {
                    if (string.IsNullOrEmpty(web.RtspAddress.Trim()))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.WebCamera.RTSP.cannot.be.empty}"));
                    }
                    else if (web.RtspAddress.Length > 128)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Camera.RTSPhasamaximum.length.of.64.characters}"));
                    }
                }
            }));

            #endregion

            #region 动态Rtsp地址

            // DynamicRtspAddress is rechecked when UseRtspConfig changes. The dependency below
            // does the same for UseDynamicRtspSet.
            BusinessRules.AddRule(new Dependency(UseRtspConfigProperty, DynamicRtspAddressProperty));

            BusinessRules.AddRule(new Lambda(DynamicRtspAddressProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;
                // Both UseRtspConfig and UseDynamicRtspSet must be true before a null address or
                // one without an abbreviation is reported.
                if (web.UseRtspConfig && web.UseRtspConfig && web.UseDynamicRtspSet)
                {
                    if (web.DynamicRtspAddress == null || string.IsNullOrEmpty(web.DynamicRtspAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }
                }
            }));


            // Reruns the DynamicRtspAddress rules when the dynamic switch changes.
            BusinessRules.AddRule(new Dependency(UseDynamicRtspSetProperty, DynamicRtspAddressProperty));

            BusinessRules.AddRule(new Lambda(DynamicRtspAddressProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;
                if (web.UseRtspConfig && web.UseRtspConfig && web.UseDynamicRtspSet)
                {
                    if (web.DynamicRtspAddress == null || string.IsNullOrEmpty(web.DynamicRtspAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }
                }
            }));

            #endregion

            #region 启用状态

            // Flipping UseState rechecks StateAddress at once.
            BusinessRules.AddRule(new Dependency(UseStateProperty, StateAddressProperty));

            // Reports the shared "address required" message when UseState is on and StateAddress
            // is null or has no abbreviation.
            BusinessRules.AddRule(new Lambda(StateAddressProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;
                if (web.UseState)
                {
                    if (web.StateAddress == null || string.IsNullOrEmpty(web.StateAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }
                }
            }));

            #endregion

            #region 启用截图功能

            // Makes the screenshot switch recheck its trigger address.
            BusinessRules.AddRule(new Dependency(UseScreenshotProperty, ScreenshotFunctionAddressProperty));

            // Requires ScreenshotFunctionAddress only while UseScreenshotFunction is on.
            BusinessRules.AddRule(new Lambda(ScreenshotFunctionAddressProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;
                if (web.UseScreenshotFunction)
                {
                    if (web.ScreenshotFunctionAddress == null || string.IsNullOrEmpty(web.ScreenshotFunctionAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }
                }
            }));


            // The screenshot switch also governs the save-location address, so turning screenshots
            // off clears any error on RegisterSetLocationAddress.
            BusinessRules.AddRule(new Dependency(UseScreenshotProperty, RegisterSetLocationAddressProperty));

            // An error needs UseScreenshotFunction and UseRegisterSetLocation both on, plus a null
            // address or an empty abbreviation.
            BusinessRules.AddRule(new Lambda(RegisterSetLocationAddressProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;
                if (web.UseScreenshotFunction && web.UseRegisterSetLocation)
                {
                    if (web.RegisterSetLocationAddress == null || string.IsNullOrEmpty(web.RegisterSetLocationAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }
                }
            }));

            // Reruns the save-location address rules when UseRegisterSetLocation flips, including
            // flips made by the SaveSetLocation rule below.
            BusinessRules.AddRule(new Dependency(UseRegisterSetLocationProperty, RegisterSetLocationAddressProperty));

            BusinessRules.AddRule(new Lambda(RegisterSetLocationAddressProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;
                if (web.UseScreenshotFunction && web.UseRegisterSetLocation)
                {
                    if (web.RegisterSetLocationAddress == null || string.IsNullOrEmpty(web.RegisterSetLocationAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }
                }
            }));

            #endregion

            #region 触发控制开关地址

            // Makes the control switch recheck ControlAddress.
            BusinessRules.AddRule(new Dependency(UseControlProperty, ControlAddressProperty));

            // Requires ControlAddress only while UseControl is on.
            BusinessRules.AddRule(new Lambda(ControlAddressProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;
                if (web.UseControl)
                {
                    if (web.ControlAddress == null || string.IsNullOrEmpty(web.ControlAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }
                }
            }));

            #endregion

            #region 互斥

            // Keeps SaveSetLocation and UseRegisterSetLocation opposite. Unchecking
            // SaveSetLocation turns register-set location on, which, through the dependency above,
            // also rechecks RegisterSetLocationAddress.
            BusinessRules.AddRule(new Lambda(SaveSetLocationProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;

                if (!web.SaveSetLocation)
                {
                    web.UseRegisterSetLocation = true;
                }
                else
                {
                    web.UseRegisterSetLocation = false;
                }
            }));



            // The mirror rule. Its write to SaveSetLocation runs that property's rule again, which
            // writes the value UseRegisterSetLocation already holds, so the pair settles.
            BusinessRules.AddRule(new Lambda(UseRegisterSetLocationProperty, t =>
            {
                var web = (WebCameraNormalInfo)t.Target;

                if (!web.UseRegisterSetLocation)
                {
                    web.SaveSetLocation = true;
                }
                else
                {
                    web.SaveSetLocation = false;
                }
            }));
            #endregion

            #endregion
        }
        #endregion

        /// <summary>
        /// 初始化引用
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Each relation below pairs an address property with one enabling switch. Addresses
            // gated by two switches, such as RegisterAddress, DynamicRtspAddress and
            // RegisterSetLocationAddress, get one entry per switch.
            base.InitializeReferenceRelations(referenceRelations);

            // RegisterAddress is tied to both switches its rule tests.
            referenceRelations.Add(new ReferenceRelationInfo(RegisterAddressProperty, UseRegisterSetParameterProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(RegisterAddressProperty, UseDefaultConfigProperty, ReferenceTypes.Address));

            // DynamicRtspAddress is tied to the RTSP switch and the dynamic switch, matching its
            // rule's condition.
            referenceRelations.Add(new ReferenceRelationInfo(DynamicRtspAddressProperty, UseRtspConfigProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(DynamicRtspAddressProperty, UseDynamicRtspSetProperty, ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(StateAddressProperty, UseStateProperty, ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(ScreenshotFunctionAddressProperty, UseScreenshotProperty, ReferenceTypes.Address));
            // RegisterSetLocationAddress is tied to the screenshot switch and to
            // UseRegisterSetLocation, the same two switches its rule requires.
            referenceRelations.Add(new ReferenceRelationInfo(RegisterSetLocationAddressProperty, UseScreenshotProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(RegisterSetLocationAddressProperty, UseRegisterSetLocationProperty, ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(ControlAddressProperty, UseControlProperty, ReferenceTypes.Address));
        }

        #region 对象间关系处理

        /// <summary>
        /// 刷新数据验证 子对象变化后触发对象变化 
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Base handling runs first, then each changed child is matched to its property by
            // reference identity.
            base.OnChildChanged(e);

            // The checks are separate ifs and match by reference, so a change is routed to
            // whichever property currently holds that exact AddressInfo instance.
            if (ReferenceEquals(e.ChildObject, RegisterAddress))
            {
                CheckRule(RegisterAddressProperty);
                // After rerunning the rule, this raises a change notification for the address
                // property itself, so the change of a nested field shows on this object.
                PropertyHasChanged(RegisterAddressProperty);
            }

            // For DynamicRtspAddress only the rule is rerun; no property change is raised here.
            if (ReferenceEquals(e.ChildObject, DynamicRtspAddress))
            {
                CheckRule(DynamicRtspAddressProperty);
            }

            if (ReferenceEquals(e.ChildObject, StateAddress))
            {
                CheckRule(StateAddressProperty);
                PropertyHasChanged(StateAddressProperty);
            }
            // Like DynamicRtspAddress, a screenshot address change only reruns its rule.
            if (ReferenceEquals(e.ChildObject, ScreenshotFunctionAddress))
            {
                CheckRule(ScreenshotFunctionAddressProperty);
            }
            if (ReferenceEquals(e.ChildObject, RegisterSetLocationAddress))
            {
                CheckRule(RegisterSetLocationAddressProperty);
                PropertyHasChanged(RegisterSetLocationAddressProperty);
            }
            if (ReferenceEquals(e.ChildObject, ControlAddress))
            {
                CheckRule(ControlAddressProperty);
                PropertyHasChanged(ControlAddressProperty);
            }
        }


        /// <summary>
        /// 属性改变后触发
        /// </summary>
        protected override void OnPropertyChanged(IPropertyInfo propertyInfo)
        {
            base.OnPropertyChanged(propertyInfo);
        }


        /// <summary>
        /// 检查规则
        /// </summary>
        public void CheckRule(IPropertyInfo property)
        {
            // Public entry point for rerunning one property's rules. OnChildChanged calls it for
            // each address child.
            BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// 根据自身对象进行初始化设置
        /// </summary>
        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks, setters store values without running the rules. That is
            // why paired switches are set to consistent values by hand: UseDefaultConfig true with
            // UseRtspConfig false, and SaveSetLocation true with UseRegisterSetLocation false.
            using (BypassPropertyChecks)
            {
                // Default configuration starts enabled, so the credential rules apply from the
                // first edit.
                UseDefaultConfig = true;
                UserName = "admin";
                UserPwd = "123456";
                Ip = IPAddress.Parse("192.168.0.100");
                Port = 554;
                UseRegisterSetParameter = false;

                // Each address child is created through AddressInfo.CreateAsChild before its type
                // and visibility flags are set, so the flags apply to the instance this object
                // holds.
                RegisterAddress = AddressInfo.CreateAsChild();
                RegisterAddress.AddressType = AddressType.Word;
                RegisterAddress.DataTypeIsVisible = false;
                RegisterAddress.DataType = DataType.Bool;
                RegisterAddress.AddressLabelIsVisible = false;

                // One list instance is fetched once and assigned to RegisterAddress, StateAddress,
                // RegisterSetLocationAddress and ControlAddress, so all four refer to the same
                // list object.
                var list = AddressHelper.NeedIgnoredDevice();
                RegisterAddress.IgnoredDeviceIdLists = list;

                // RTSP configuration starts off with an empty address, so the RtspAddress rule
                // does not report while UseRtspConfig stays false.
                UseRtspConfig = false;
                RtspAddress = "";
                UseDynamicRtspSet = false;

                // The dynamic RTSP address is the one address set to String data type, with a word
                // count of 64 applied after the type.
                DynamicRtspAddress = AddressInfo.CreateAsChild();
                DynamicRtspAddress.AddressType = AddressType.Word;
                DynamicRtspAddress.DataTypeIsVisible = false;
                DynamicRtspAddress.DataType = DataType.String;
                DynamicRtspAddress.SetWordCount(64);

                UseState = false;
                StateAddress = AddressInfo.CreateAsChild();
                StateAddress.AddressType = AddressType.Word;
                StateAddress.DataTypeIsVisible = false;
                StateAddress.DataType = DataType.Bool;
                StateAddress.IgnoredDeviceIdLists = list;

                UseScreenshotFunction = false;

                // The screenshot address gets only its address type; its data type and visibility
                // flags are left as AddressInfo.CreateAsChild produced them.
                ScreenshotFunctionAddress = AddressInfo.CreateAsChild();
                ScreenshotFunctionAddress.AddressType = AddressType.Word;

                // 截图保存路径
                SaveSetLocation = true;
                // The default save target is HistoryDataSaveTarget.HMI.
                SaveTarget = HistoryDataSaveTarget.HMI;

                // Set to false to stay opposite to SaveSetLocation, since the exclusion rule does
                // not run under the bypass.
                UseRegisterSetLocation = false;

                RegisterSetLocationAddress = AddressInfo.CreateAsChild();
                RegisterSetLocationAddress.AddressType = AddressType.Word;
                RegisterSetLocationAddress.DataTypeIsVisible = false;
                RegisterSetLocationAddress.DataType = DataType.Bool;
                RegisterSetLocationAddress.IgnoredDeviceIdLists = list;
                UseControl = false;
                ControlAddress = AddressInfo.CreateAsChild();
                ControlAddress.AddressType = AddressType.Word;
                ControlAddress.AddressLabelIsVisible = false;
                ControlAddress.IgnoredDeviceIdLists = list;
                UseFrameDrop = false;
                // ControlAddress is the only address here with address referencing enabled and its
                // switch shown.
                ControlAddress.UseAddressReferenceIsVisible = true;
                ControlAddress.UseAddressReference = true;
            }
            // The base Child_Create runs after the bypass block ends, so it sees the fully
            // initialised state.
            base.Child_Create();
        }

        /// <summary>
        /// DataPortal.FetchChild creates the child and hands the DTO to the Child_Fetch method
        /// below.
        /// </summary>
        public static WebCameraNormalInfo FetchAsChild(WebCameraNormalDto webCameraNormalDto)
        {
            return DataPortal.FetchChild<WebCameraNormalInfo>(webCameraNormalDto);
        }

        /// <summary>
        /// Invoked by DataPortal.FetchChild from FetchAsChild rather than called directly. It
        /// copies every field from the DTO under BypassPropertyChecks, so the values are stored
        /// exactly as saved, without the switch-pairing rules adjusting them.
        /// </summary>
        [Obfuscation]
        [UsedImplicitly]
        void Child_Fetch(WebCameraNormalDto webCameraNormalDto)
        {
            using (BypassPropertyChecks)
            {
                UseDefaultConfig = webCameraNormalDto.UseDefaultConfig;
                UserName = webCameraNormalDto.UserName;
                UserPwd = webCameraNormalDto.UserPwd;
                Ip = webCameraNormalDto.Ip;
                Port = webCameraNormalDto.Port;
                UseRegisterSetParameter = webCameraNormalDto.UseRegisterSetParameter;
                // An address is rebuilt only when the DTO carries one; otherwise the property
                // stays unset, and its rule then treats it as missing whenever its switch is on.
                if (webCameraNormalDto.RegisterAddress != null)
                {
                    RegisterAddress = AddressInfo.FetchAsChild(webCameraNormalDto.RegisterAddress);

                    // The ignored-device list is applied again after fetch, and only to
                    // RegisterAddress. The other fetched addresses keep whatever
                    // AddressInfo.FetchAsChild gives them.
                    var list = AddressHelper.NeedIgnoredDevice();
                    RegisterAddress.IgnoredDeviceIdLists = list;
                }

                // Copied as stored. The opposition to UseDefaultConfig is only enforced by the
                // rules on later edits.
                UseRtspConfig = webCameraNormalDto.UseRtspConfig;
                RtspAddress = webCameraNormalDto.RtspAddress;
                UseDynamicRtspSet = webCameraNormalDto.UseDynamicRtspSet;
                if (webCameraNormalDto.DynamicRtspAddress != null)
                {
                    DynamicRtspAddress = AddressInfo.FetchAsChild(webCameraNormalDto.DynamicRtspAddress);
                }

                UseState = webCameraNormalDto.UseState;
                if (webCameraNormalDto.StateAddress != null)
                {
                    StateAddress = AddressInfo.FetchAsChild(webCameraNormalDto.StateAddress);
                }
                UseScreenshotFunction = webCameraNormalDto.UseScreenshotFunction;
                if (webCameraNormalDto.ScreenshotFunctionAddress != null)
                {
                    ScreenshotFunctionAddress = AddressInfo.FetchAsChild(webCameraNormalDto.ScreenshotFunctionAddress);
                }
                // 截图保存路径
                SaveSetLocation = webCameraNormalDto.SaveSetLocation;
                // The DTO keeps the save target in its DTO form, and FromDto converts it back.
                SaveTarget = webCameraNormalDto.SaveTarget.FromDto();

                UseRegisterSetLocation = webCameraNormalDto.UseRegisterSetLocation;
                if (webCameraNormalDto.RegisterSetLocationAddress != null)
                {
                    RegisterSetLocationAddress = AddressInfo.FetchAsChild(webCameraNormalDto.RegisterSetLocationAddress);
                }
                UseControl = webCameraNormalDto.UseControl;
                if (webCameraNormalDto.ControlAddress != null)
                {
                    ControlAddress = AddressInfo.FetchAsChild(webCameraNormalDto.ControlAddress);
                }
                UseFrameDrop = webCameraNormalDto.UseFrameDrop;

            }

        }

        /// <summary>
        /// Writes the state into an existing DTO that the caller supplies. Scalar fields are always
        /// overwritten, and each address is written only when this object has one.
        /// </summary>
        public void Save(WebCameraNormalDto trendChartNormalInfoDto)
        {
            trendChartNormalInfoDto.UseDefaultConfig = UseDefaultConfig;
            trendChartNormalInfoDto.UserName = UserName;
            trendChartNormalInfoDto.UserPwd = UserPwd;
            trendChartNormalInfoDto.Ip = Ip;
            trendChartNormalInfoDto.Port = Port;
            trendChartNormalInfoDto.UseRegisterSetParameter = UseRegisterSetParameter;
            // When the DTO has no address object yet, a new AddressInfoDto is created. Otherwise
            // the existing one is reused and filled in by AddressInfo.Save.
            if (RegisterAddress != null)
            {
                // If RegisterAddress is null, this block is skipped and the DTO keeps whatever
                // address it already had instead of being cleared.
                if (trendChartNormalInfoDto.RegisterAddress == null)
                {
                    trendChartNormalInfoDto.RegisterAddress = new AddressInfoDto();
                }
                RegisterAddress.Save(trendChartNormalInfoDto.RegisterAddress);
            }
            trendChartNormalInfoDto.UseRtspConfig = UseRtspConfig;
            trendChartNormalInfoDto.RtspAddress = RtspAddress;
            trendChartNormalInfoDto.UseDynamicRtspSet = UseDynamicRtspSet;
            if (DynamicRtspAddress != null)
            {
                if (trendChartNormalInfoDto.DynamicRtspAddress == null)
                {
                    trendChartNormalInfoDto.DynamicRtspAddress = new AddressInfoDto();
                }
                DynamicRtspAddress.Save(trendChartNormalInfoDto.DynamicRtspAddress);
            }
            trendChartNormalInfoDto.UseState = UseState;
            if (StateAddress != null)
            {
                if (trendChartNormalInfoDto.StateAddress == null)
                {
                    trendChartNormalInfoDto.StateAddress = new AddressInfoDto();
                }
                StateAddress.Save(trendChartNormalInfoDto.StateAddress);
            }
            trendChartNormalInfoDto.UseScreenshotFunction = UseScreenshotFunction;
            if (ScreenshotFunctionAddress != null)
            {
                if (trendChartNormalInfoDto.ScreenshotFunctionAddress == null)
                {
                    trendChartNormalInfoDto.ScreenshotFunctionAddress = new AddressInfoDto();
                }
                ScreenshotFunctionAddress.Save(trendChartNormalInfoDto.ScreenshotFunctionAddress);
            }
            // 截图保存路径
            trendChartNormalInfoDto.SaveSetLocation = SaveSetLocation;
            // The inverse of the FromDto call in Child_Fetch, so a save followed by a fetch
            // restores the same target.
            trendChartNormalInfoDto.SaveTarget = SaveTarget.ToDto();
            trendChartNormalInfoDto.UseRegisterSetLocation = UseRegisterSetLocation;
            if (RegisterSetLocationAddress != null)
            {
                if (trendChartNormalInfoDto.RegisterSetLocationAddress == null)
                {
                    trendChartNormalInfoDto.RegisterSetLocationAddress = new AddressInfoDto();
                }
                RegisterSetLocationAddress.Save(trendChartNormalInfoDto.RegisterSetLocationAddress);
            }
            trendChartNormalInfoDto.UseControl = UseControl;
            if (ControlAddress != null)
            {
                if (trendChartNormalInfoDto.ControlAddress == null)
                {
                    trendChartNormalInfoDto.ControlAddress = new AddressInfoDto();
                }
                ControlAddress.Save(trendChartNormalInfoDto.ControlAddress);
            }
            // UseFrameDrop is the last field copied, matching its position in Child_Fetch.
            trendChartNormalInfoDto.UseFrameDrop = UseFrameDrop;
        }

        #endregion




    }
}
