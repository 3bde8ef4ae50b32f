/*
 * Holds the general settings of one MQTT connection configuration as a CSLA business object. These
 * cover the broker address and port, device id, protocol version, keep-alive, push mode and
 * timing, login, security references, offline cache and compression. Each setting is a registered
 * CSLA property, and CustomRule attaches validation lambdas and Dependency rules, so editing a
 * setting rechecks it and any settings whose validity hinges on it. Objects come from
 * CreateAsChild, which fills defaults, or from FetchAsChild, which copies a
 * ConnectionConfigNormalDto. Save copies the values back into a caller-supplied DTO, converting
 * enums through the To/FromDto extension methods. The nested VariableTypeAddress child is
 * rechecked when its Abbreviation changes or when AddressChange is called.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Common;
using FenviDor.HMI.IOT.MQTT.Library.Common;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using Lambda = Csla.Rules.CommonRules.Lambda;
using ProxyPlatformType = FenviDor.Components.Parts.IOT.MQTT.Common.ProxyPlatformType;
using FenviDor.Components.Parts.IOT.MQTT.TypeExtension;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig
{
    /// <summary>
    /// Several numeric settings (Port, KeepAlive, PushCycleTime, ReportingInterval,
    /// SamplingInterval) are kept as strings, and the rules in CustomRule parse and range-check
    /// that text. Instances are built only through the child data-portal methods further down.
    /// </summary>
    public class ConnectionConfigNormalInfo : XmlModelBase<ConnectionConfigNormalInfo>
    {
        public bool IsEnableSetConn
        {
            get { return GetProperty(IsEnableSetConnProperty); }
            set { SetProperty(IsEnableSetConnProperty, value); }
        }


        /// <summary>
        /// Copied unchanged to and from the DTO; a new object starts with Guid.Empty.
        /// </summary>
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// Checked by the file-name rule, which requires text that is not empty after trimming and
        /// is at most 32 characters long.
        /// </summary>
        public string FileName
        {
            get { return GetProperty(FileNameProperty); }
            set { SetProperty(FileNameProperty, value); }
        }



        public ProxyPlatformType ProxyPlatform
        {
            get { return GetProperty(ProxyPlatformProperty); }
            set { SetProperty(ProxyPlatformProperty, value); }
        }



        public string Ip
        {
            get { return GetProperty(IpProperty); }
            set { SetProperty(IpProperty, value); }
        }


        /// <summary>
        /// Port number held as text; its rule accepts only whole numbers 0 through 65535, so "1883"
        /// passes while "1883.0", "-1" and "abc" are errors.
        /// </summary>
        public string Port
        {
            get { return GetProperty(PortProperty); }
            set { SetProperty(PortProperty, value); }
        }

        /// <summary>
        /// Must be neither null nor empty; unlike most text rules here, the value is not trimmed
        /// before the check.
        /// </summary>
        public string DeviceID
        {
            get { return GetProperty(DeviceIDProperty); }
            set { SetProperty(DeviceIDProperty, value); }
        }

        public VariableType VariableType
        {
            get { return GetProperty(VariableTypeProperty); }
            set { SetProperty(VariableTypeProperty, value); }
        }

        public bool UseDeviceSN
        {
            get { return GetProperty(UseDeviceSNProperty); }
            set { SetProperty(UseDeviceSNProperty, value); }
        }

        public bool UseCustomString
        {
            get { return GetProperty(UseCustomStringProperty); }
            set { SetProperty(UseCustomStringProperty, value); }
        }

        /// <summary>
        /// Checked only when VariableType is Constant and UseCustomString is true.
        /// </summary>
        public string CustomString
        {
            get { return GetProperty(CustomStringProperty); }
            set { SetProperty(CustomStringProperty, value); }
        }

        /// <summary>
        /// Child AddressInfo object; edits inside it leave this reference unchanged, so
        /// OnChildChanged and AddressChange raise the change for this property themselves.
        /// </summary>
        public AddressInfo VariableTypeAddress
        {
            get { return GetProperty(VariableTypeAddressProperty); }
            set { SetProperty(VariableTypeAddressProperty, value); }
        }

        /// <summary>
        /// Carries no rule here; a new object starts at 2, and the value is copied as-is to and
        /// from the DTO.
        /// </summary>
        public int MaxStringLength
        {
            get { return GetProperty(MaxStringLengthProperty); }
            set { SetProperty(MaxStringLengthProperty, value); }
        }

        public MqttVersionType MqttVersion
        {
            get { return GetProperty(MqttVersionProperty); }
            set { SetProperty(MqttVersionProperty, value); }
        }

        /// <summary>
        /// Text value with the same whole-number 0 through 65535 rule as Port.
        /// </summary>
        public string KeepAlive
        {
            get { return GetProperty(KeepAliveProperty); }
            set { SetProperty(KeepAliveProperty, value); }
        }

        /// <summary>
        /// Backed by PushCycleProperty rather than a field named after PushMethod, so the TagId
        /// dependency and rule refer to PushCycleProperty.
        /// </summary>
        public PushCycleType PushMethod
        {
            get { return GetProperty(PushCycleProperty); }
            set { SetProperty(PushCycleProperty, value); }
        }

        /// <summary>
        /// Whole number from 1 through 65535; "0" is rejected here even though Port and KeepAlive
        /// accept 0.
        /// </summary>
        public string PushCycleTime
        {
            get { return GetProperty(PushCycleTimeProperty); }
            set { SetProperty(PushCycleTimeProperty, value); }
        }

        public TimiUnitType TimiUnit
        {
            get { return GetProperty(TimiUnitProperty); }
            set { SetProperty(TimiUnitProperty, value); }
        }

        /// <summary>
        /// Must be non-zero only while PushMethod is VariableChangePush; otherwise any value
        /// passes.
        /// </summary>
        public int TagId
        {
            get { return GetProperty(TagIdProperty); }
            set { SetProperty(TagIdProperty, value); }
        }

        public string TagName
        {
            get { return GetProperty(TagNameProperty); }
            set { SetProperty(TagNameProperty, value); }
        }

        /// <summary>
        /// Never taken from the DTO: Child_Create and Child_Fetch both set Write, and Save always
        /// writes Write.
        /// </summary>
        public AddressMonitorInternalType AddressMonitor
        {
            get { return GetProperty(AddressMonitorProperty); }
            set { SetProperty(AddressMonitorProperty, value); }
        }

        /// <summary>
        /// When true, UserName and Password must be non-blank and at most 128 characters long;
        /// toggling this value reruns both rules.
        /// </summary>
        public bool IsAuthentication
        {
            get { return GetProperty(IsAuthenticationProperty); }
            set { SetProperty(IsAuthenticationProperty, value); }
        }

        public AuthenticationType AuthenticationType
        {
            get { return GetProperty(AuthenticationTypeProperty); }
            set { SetProperty(AuthenticationTypeProperty, value); }
        }

        public string UserName
        {
            get { return GetProperty(UserNameProperty); }
            set { SetProperty(UserNameProperty, value); }
        }

        public string Password
        {
            get { return GetProperty(PasswordProperty); }
            set { SetProperty(PasswordProperty, value); }
        }

        public ConnectType ConnectMethod
        {
            get { return GetProperty(ConnectMethodProperty); }
            set { SetProperty(ConnectMethodProperty, value); }
        }

        /// <summary>
        /// Guid reference that starts as Guid.Empty. Any rules on it rerun whenever ConnectMethod
        /// changes.
        /// </summary>
        public Guid ClientSecure
        {
            get { return GetProperty(ClientSecureProperty); }
            set { SetProperty(ClientSecureProperty, value); }
        }

        /// <summary>
        /// Name stored next to ClientSecure; the two are copied independently, and nothing in this
        /// class keeps them matched.
        /// </summary>
        public string ClientSecureName
        {
            get { return GetProperty(ClientSecureNameProperty); }
            set { SetProperty(ClientSecureNameProperty, value); }
        }

        public Guid CASecure
        {
            get { return GetProperty(CASecureProperty); }
            set { SetProperty(CASecureProperty, value); }
        }

        public string CASecureName
        {
            get { return GetProperty(CASecureNameProperty); }
            set { SetProperty(CASecureNameProperty, value); }
        }

        public Guid Secretkey
        {
            get { return GetProperty(SecretkeyProperty); }
            set { SetProperty(SecretkeyProperty, value); }
        }

        public string SecretkeyName
        {
            get { return GetProperty(SecretkeyNameProperty); }
            set { SetProperty(SecretkeyNameProperty, value); }
        }

        public bool IsEnableOfflineCache
        {
            get { return GetProperty(IsEnableOfflineCacheProperty); }
            set { SetProperty(IsEnableOfflineCacheProperty, value); }
        }

        public MqttStorageType StorageMethod
        {
            get { return GetProperty(StorageMethodProperty); }
            set { SetProperty(StorageMethodProperty, value); }
        }

        /// <summary>
        /// Whole number from 0 through 200 inclusive; new objects start at "100".
        /// </summary>
        public string ReportingInterval
        {
            get { return GetProperty(ReportingIntervalProperty); }
            set { SetProperty(ReportingIntervalProperty, value); }
        }

        /// <summary>
        /// Whole number from 0 through 200 inclusive; new objects start at "10".
        /// </summary>
        public string SamplingInterval
        {
            get { return GetProperty(SamplingIntervalProperty); }
            set { SetProperty(SamplingIntervalProperty, value); }
        }

        public bool IsEnableCompress
        {
            get { return GetProperty(IsEnableCompressProperty); }
            set { SetProperty(IsEnableCompressProperty, value); }
        }

        public AlgorithmType Algorithm
        {
            get { return GetProperty(AlgorithmProperty); }
            set { SetProperty(AlgorithmProperty, value); }
        }

        /// <summary>
        /// Forces a rule recheck and change notification for VariableTypeAddress after its child
        /// was altered from outside. It takes the same two steps, in the same order, as
        /// OnChildChanged does for an Abbreviation edit.
        /// </summary>
        public void AddressChange()
        {
            this.CheckRulesAndNotifyChanged(VariableTypeAddressProperty);
            this.PropertyHasChanged(VariableTypeAddressProperty);
        }

        #region <Business Rules>

        /// <summary>
        /// CustomRule registers its lambdas and dependencies before the base call runs, so they are
        /// added ahead of anything the base registers.
        /// </summary>
        protected override void AddBusinessRules()
        {
            CustomRule();
            base.AddBusinessRules();
        }

        /// <summary>
        /// Each Lambda casts the rule target back to this class, reads the property it guards and
        /// adds an error result whose message StringParser.Parse resolves from a resource key. The
        /// numeric-text rules return after the first failure, so at most one message is added per
        /// check. Empty checks trim the text first, so these rules expect non-null strings.
        /// Child_Create gives FileName, Ip, Port, KeepAlive, PushCycleTime, ReportingInterval,
        /// SamplingInterval, UserName and Password non-null starting values.
        /// </summary>
        private void CustomRule()
        {
            #region --配置文件名

            var fileNameRule = new Lambda(FileNameProperty, target =>
            {
                var dt = (ConnectionConfigNormalInfo)target.Target;
                // Emptiness is judged on the trimmed name, so "   " is an error; the return keeps
                // the length check from adding a second message.
                if (string.IsNullOrEmpty(dt.FileName.Trim()))
                {
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.The.configuration.file.name.cannot.be.empty}"));
                    return;
                }
                // Length counts the untrimmed text, so a 30-character name followed by three
                // spaces (33 characters) is rejected.
                if (dt.FileName.Length > 32)
                {
                    target.AddErrorResult(StringParser.Parse("${res:FenviDor.Variable.can.input.up.to.characters}"));
                }


            });
            // Registering the lambda under FileNameProperty ties it to that property, so it reruns
            // whenever FileName is set through SetProperty.
            this.BusinessRules.AddRule(fileNameRule);

            #endregion

            #region --IP

            var ipRule = new Lambda(IpProperty, target =>
            {
                var dt = (ConnectionConfigNormalInfo)target.Target;
                // Only emptiness is checked; any non-blank text is accepted as the address.
                if (string.IsNullOrEmpty(dt.Ip.Trim()))
                {
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.IP.cannot.be.empty}"));
                }

            });
            this.BusinessRules.AddRule(ipRule);

            #endregion

            #region --端口

            var portRule = new Lambda(PortProperty, target =>
            {
                var dt = (ConnectionConfigNormalInfo)target.Target;
                // Blank or whitespace-only text fails with the same message used for every other
                // port error.
                if (string.IsNullOrWhiteSpace(dt.Port.Trim()))
                {
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Pure.digital.portrangefrom0to65535}"));
                    return;
                }
                decimal value = 0;
                // Parsing as decimal lets the rule tell a fraction from an integer, because
                // decimal keeps the written scale. "80.0" parses to 80.0, whose text still holds a
                // dot, so it is rejected, while "80" goes on to the range test.
                if (decimal.TryParse(dt.Port, out value))
                {
                    if (value.ToString().Contains("."))
                    {
                        target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Pure.digital.portrangefrom0to65535}"));
                        return;
                    }
                    // Bounds are inclusive: 0 and 65535 pass, while -1 and 65536 fail.
                    if (value < 0 || value > 65535)
                    {
                        target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Pure.digital.portrangefrom0to65535}"));
                        return;
                    }
                }
                else
                {
                    // Text that is not a number at all, such as "80a", fails TryParse and gets the
                    // same message.
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Pure.digital.portrangefrom0to65535}"));
                }
            });
            this.BusinessRules.AddRule(portRule);

            #endregion

            #region --KeepAlive    

            // Uses the same parse, dot and inclusive 0 through 65535 checks as the port rule; the
            // default "60" passes.
            var keepAliveRule = new Lambda(KeepAliveProperty, target =>
            {
                var dt = (ConnectionConfigNormalInfo)target.Target;
                if (string.IsNullOrWhiteSpace(dt.KeepAlive.Trim()))
                {
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.KeepAlive.ranges.from0to65535.inpure.numbers}"));
                    return;
                }
                decimal value = 0;
                if (decimal.TryParse(dt.KeepAlive, out value))
                {
                    if (value.ToString().Contains("."))
                    {
                        target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.KeepAlive.ranges.from0to65535.inpure.numbers}"));
                        return;
                    }
                    if (value < 0 || value > 65535)
                    {
                        target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.KeepAlive.ranges.from0to65535.inpure.numbers}"));
                        return;
                    }
                }
                else
                {
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.KeepAlive.ranges.from0to65535.inpure.numbers}"));
                }

            });
            this.BusinessRules.AddRule(keepAliveRule);

            #endregion

            #region --推送周期时间

            var pushCycleTime = new Lambda(PushCycleTimeProperty, target =>
            {
                var dt = (ConnectionConfigNormalInfo)target.Target;
                if (string.IsNullOrWhiteSpace(dt.PushCycleTime.Trim()))
                {
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Push.pure.numbers.witha.cycle.range.of0to65535}"));
                    return;
                }
                decimal value = 0;
                if (decimal.TryParse(dt.PushCycleTime, out value))
                {
                    if (value.ToString().Contains("."))
                    {
                        target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Push.pure.numbers.witha.cycle.range.of0to65535}"));
                        return;
                    }
                    // Lower bound is 1 here, so "0" fails while the default "5" passes.
                    if (value < 1 || value > 65535)
                    {
                        target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Push.pure.numbers.witha.cycle.range.of0to65535}"));
                        return;
                    }
                }
                else
                {
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Push.pure.numbers.witha.cycle.range.of0to65535}"));
                }

            });
            this.BusinessRules.AddRule(pushCycleTime);

            #endregion

            #region --上报间隔

            var reportingIntervalRule = new Lambda(ReportingIntervalProperty, target =>
            {
                var dt = (ConnectionConfigNormalInfo)target.Target;
                if (string.IsNullOrWhiteSpace(dt.ReportingInterval.Trim()))
                {
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Pure.numberswith.a.reporting.interval.range.of0200}"));
                    return;
                }
                decimal value = 0;
                if (decimal.TryParse(dt.ReportingInterval, out value))
                {
                    if (value.ToString().Contains("."))
                    {
                        target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Pure.numberswith.a.reporting.interval.range.of0200}"));
                        return;
                    }
                    // Range is 0 through 200 inclusive: the default "100" passes, and "201" fails.
                    if (value < 0 || value > 200)
                    {
                        target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Pure.numberswith.a.reporting.interval.range.of0200}"));
                        return;
                    }
                }
                else
                {
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Pure.numberswith.a.reporting.interval.range.of0200}"));
                }

            });
            this.BusinessRules.AddRule(reportingIntervalRule);

            #endregion

            #region --采样间隔

            var samplingIntervalRule = new Lambda(SamplingIntervalProperty, target =>
            {
                var dt = (ConnectionConfigNormalInfo)target.Target;
                if (string.IsNullOrWhiteSpace(dt.SamplingInterval.Trim()))
                {
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Pure.numbers.with.a.sampling.interval.range.of0200}"));
                    return;
                }
                decimal value = 0;
                if (decimal.TryParse(dt.SamplingInterval, out value))
                {
                    if (value.ToString().Contains("."))
                    {
                        target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Pure.numbers.with.a.sampling.interval.range.of0200}"));
                        return;
                    }
                    // Same 0 through 200 bounds as the reporting interval; the default "10"
                    // passes.
                    if (value < 0 || value > 200)
                    {
                        target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Pure.numbers.with.a.sampling.interval.range.of0200}"));
                        return;
                    }
                }
                else
                {
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Pure.numbers.with.a.sampling.interval.range.of0200}"));
                }

            });
            this.BusinessRules.AddRule(samplingIntervalRule);

            #endregion

            #region --设备ID

            var deviceIDRule = new Lambda(DeviceIDProperty, target =>
            {
                var dt = (ConnectionConfigNormalInfo)target.Target;
                // No trimming here, so only null or "" is rejected and "  " passes. A null value
                // gets this message instead of reaching a Trim call.
                if (string.IsNullOrEmpty(dt.DeviceID))
                {
                    target.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Device.ID.cannot.be.empty}"));
                }

            });
            this.BusinessRules.AddRule(deviceIDRule);

            #endregion

            #region --是否登录认证

            // Changing IsAuthentication reruns the UserName rule, so switching login on at once
            // flags an empty user name, and switching it off clears that error.
            this.BusinessRules.AddRule(new Dependency(IsAuthenticationProperty, UserNameProperty));
            var userNameRule = new Lambda(UserNameProperty, target =>
            {
                var dt = (ConnectionConfigNormalInfo)target.Target;
                if (dt.IsAuthentication)
                {
                    // Trimmed emptiness check; the return stops a second, length-based message.
                    if (string.IsNullOrEmpty(dt.UserName.Trim()))
                    {
                        target.AddErrorResult(StringParser.Parse("${res:Hmi.Mqtt.UserNameNotEmpty}"));
                        return;
                    }
                    // Length counts the untrimmed text; 129 characters or more is an error.
                    if (dt.UserName.Length > 128)
                    {
                        target.AddErrorResult(StringParser.Parse("${res:FenviDor.mqtt.The.username.can.be.entered.with.maximum}"));

                    }
                }

            });
            this.BusinessRules.AddRule(userNameRule);

            // Changing IsAuthentication reruns the Password rule as well, mirroring the UserName
            // dependency above.
            this.BusinessRules.AddRule(new Dependency(IsAuthenticationProperty, PasswordProperty));
            var passwordRule = new Lambda(PasswordProperty, target =>
            {
                var dt = (ConnectionConfigNormalInfo)target.Target;
                if (dt.IsAuthentication)
                {
                    // Same trimmed-empty check as for UserName, applied only while authentication
                    // is on.
                    if (string.IsNullOrEmpty(dt.Password.Trim()))
                    {
                        target.AddErrorResult(StringParser.Parse("${res:Hmi.Main.Export.PasswordValid}"));
                        return;
                    }
                    // Same 128-character limit on the untrimmed password.
                    if (dt.Password.Length > 128)
                    {
                        target.AddErrorResult(StringParser.Parse("${res:FenviDor.mqtt.The.password.can.be.entered.with.a.maximum.of.128.characters}"));

                    }
                }

            });
            this.BusinessRules.AddRule(passwordRule);

            #endregion


            #region --连接方式

            // A change of ConnectMethod reruns whatever rules are attached to ClientSecure.
            this.BusinessRules.AddRule(new Dependency(ConnectMethodProperty, ClientSecureProperty));
            #endregion

            #region --推送方式

            // Switching push mode reruns the TagId rule, because TagId is required only for
            // VariableChangePush.
            this.BusinessRules.AddRule(new Dependency(PushCycleProperty, TagIdProperty));

            var tagIdRule = new Lambda(TagIdProperty, target =>
            {
                var dt = (ConnectionConfigNormalInfo)target.Target;
                if (dt.PushMethod == PushCycleType.VariableChangePush)
                {
                    // 0 means no monitoring point is chosen. Child_Create starts TagId at 0, so a
                    // new object switched to VariableChangePush fails this rule until a tag is
                    // set.
                    if (dt.TagId == 0)
                    {
                        target.AddErrorResult(StringParser.Parse("${res:FenviDor.Please.select.a.monitoring.point}"));
                    }

                }

            });
            this.BusinessRules.AddRule(tagIdRule);

            #endregion

            #region --上送值类型
            // A change to VariableType reruns the UseCustomString and CustomString rules, because
            // the custom string is checked only for the Constant type.
            this.BusinessRules.AddRule(new Dependency(VariableTypeProperty, UseCustomStringProperty, CustomStringProperty));
            // Toggling UseCustomString also reruns the CustomString rule.
            this.BusinessRules.AddRule(new Dependency(UseCustomStringProperty, CustomStringProperty));
            var customStringRule = new Lambda(CustomStringProperty, target =>
            {
                var dt = (ConnectionConfigNormalInfo)target.Target;
                if (dt.VariableType == VariableType.Constant)
                {
                    // An empty custom string is an error only when custom text is switched on;
                    // with UseCustomString false, any value passes.
                    if (dt.UseCustomString && string.IsNullOrEmpty(dt.CustomString.Trim()))
                    {
                        target.AddErrorResult(StringParser.Parse("${res:FenviDor.iotmqtt.Custom.string.cannot.be.empty}"));
                    }
                }
            });
            this.BusinessRules.AddRule(customStringRule);
            #endregion

        }


        /// <summary>
        /// Forwards to the base with no added behaviour.
        /// </summary>
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }

        /// <summary>
        /// Base handling runs first. Then an Abbreviation change inside the VariableTypeAddress
        /// child is raised as a change of this object's VariableTypeAddress property, which reruns
        /// its rules. Other children and other AddressInfo properties get only the base handling.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Reference comparison, so only the AddressInfo instance this object currently holds
            // qualifies.
            if (e.ChildObject == VariableTypeAddress)
            {
                if (e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                {
                    this.CheckRulesAndNotifyChanged(VariableTypeAddressProperty);
                    this.PropertyHasChanged(VariableTypeAddressProperty);
                }

            }
        }


        /// <summary>
        /// Forwards to the base with no added behaviour.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }
        #endregion


        /// <summary>
        /// CSLA property metadata: each field links a property name to its stored value and is the
        /// key used by GetProperty, SetProperty, the Lambda rules and Dependency. PushCycleProperty
        /// is registered against PushMethod.
        /// </summary>
        public static readonly PropertyInfo<bool> IsEnableSetConnProperty = RegisterProperty<bool>(c => c.IsEnableSetConn);
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);
        public static readonly PropertyInfo<string> FileNameProperty = RegisterProperty<string>(c => c.FileName);
        public static readonly PropertyInfo<ProxyPlatformType> ProxyPlatformProperty = RegisterProperty<ProxyPlatformType>(c => c.ProxyPlatform);
        public static readonly PropertyInfo<string> IpProperty = RegisterProperty<string>(c => c.Ip);
        public static readonly PropertyInfo<string> PortProperty = RegisterProperty<string>(c => c.Port);
        public static readonly PropertyInfo<string> DeviceIDProperty = RegisterProperty<string>(c => c.DeviceID);
        public static readonly PropertyInfo<VariableType> VariableTypeProperty = RegisterProperty<VariableType>(c => c.VariableType);
        public static readonly PropertyInfo<bool> UseDeviceSNProperty = RegisterProperty<bool>(c => c.UseDeviceSN);
        public static readonly PropertyInfo<bool> UseCustomStringProperty = RegisterProperty<bool>(c => c.UseCustomString);
        public static readonly PropertyInfo<string> CustomStringProperty = RegisterProperty<string>(c => c.CustomString);
        public static readonly PropertyInfo<AddressInfo> VariableTypeAddressProperty = RegisterProperty<AddressInfo>(c => c.VariableTypeAddress);
        public static readonly PropertyInfo<int> MaxStringLengthProperty = RegisterProperty<int>(c => c.MaxStringLength);
        public static readonly PropertyInfo<MqttVersionType> MqttVersionProperty = RegisterProperty<MqttVersionType>(c => c.MqttVersion);
        public static readonly PropertyInfo<string> KeepAliveProperty = RegisterProperty<string>(c => c.KeepAlive);
        public static readonly PropertyInfo<PushCycleType> PushCycleProperty = RegisterProperty<PushCycleType>(c => c.PushMethod);
        public static readonly PropertyInfo<string> PushCycleTimeProperty = RegisterProperty<string>(c => c.PushCycleTime);
        public static readonly PropertyInfo<TimiUnitType> TimiUnitProperty = RegisterProperty<TimiUnitType>(c => c.TimiUnit);
        public static readonly PropertyInfo<int> TagIdProperty = RegisterProperty<int>(c => c.TagId);
        public static readonly PropertyInfo<string> TagNameProperty = RegisterProperty<string>(c => c.TagName);
        public static readonly PropertyInfo<AddressMonitorInternalType> AddressMonitorProperty = RegisterProperty<AddressMonitorInternalType>(c => c.AddressMonitor);
        public static readonly PropertyInfo<bool> IsAuthenticationProperty = RegisterProperty<bool>(c => c.IsAuthentication);
        public static readonly PropertyInfo<AuthenticationType> AuthenticationTypeProperty = RegisterProperty<AuthenticationType>(c => c.AuthenticationType);
        public static readonly PropertyInfo<string> UserNameProperty = RegisterProperty<string>(c => c.UserName);
        public static readonly PropertyInfo<string> PasswordProperty = RegisterProperty<string>(c => c.Password);
        public static readonly PropertyInfo<ConnectType> ConnectMethodProperty = RegisterProperty<ConnectType>(c => c.ConnectMethod);
        public static readonly PropertyInfo<Guid> ClientSecureProperty = RegisterProperty<Guid>(c => c.ClientSecure);
        public static readonly PropertyInfo<string> ClientSecureNameProperty = RegisterProperty<string>(c => c.ClientSecureName);
        public static readonly PropertyInfo<Guid> CASecureProperty = RegisterProperty<Guid>(c => c.CASecure);
        public static readonly PropertyInfo<string> CASecureNameProperty = RegisterProperty<string>(c => c.CASecureName);
        public static readonly PropertyInfo<Guid> SecretkeyProperty = RegisterProperty<Guid>(c => c.Secretkey);
        public static readonly PropertyInfo<string> SecretkeyNameProperty = RegisterProperty<string>(c => c.SecretkeyName);
        public static readonly PropertyInfo<bool> IsEnableOfflineCacheProperty = RegisterProperty<bool>(c => c.IsEnableOfflineCache);
        public static readonly PropertyInfo<MqttStorageType> StorageMethodProperty = RegisterProperty<MqttStorageType>(c => c.StorageMethod);
        public static readonly PropertyInfo<string> ReportingIntervalProperty = RegisterProperty<string>(c => c.ReportingInterval);
        public static readonly PropertyInfo<string> SamplingIntervalProperty = RegisterProperty<string>(c => c.SamplingInterval);
        public static readonly PropertyInfo<bool> IsEnableCompressProperty = RegisterProperty<bool>(c => c.IsEnableCompress);
        public static readonly PropertyInfo<AlgorithmType> AlgorithmProperty = RegisterProperty<AlgorithmType>(c => c.Algorithm);



        #region --创建是重写

        /// <summary>
        /// Goes through the CSLA data portal as a child create, which ends in Child_Create below.
        /// </summary>
        public static ConnectionConfigNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<ConnectionConfigNormalInfo>();
        }

        /// <summary>
        /// Invoked by the data portal, which the attributes mark as implicit use. Defaults are
        /// assigned with property checks bypassed, so no rule runs and no change is raised per
        /// assignment. Of these defaults, Port "1883", KeepAlive "60", PushCycleTime "5",
        /// ReportingInterval "100" and SamplingInterval "10" fall inside their rule ranges, while
        /// the empty FileName and Ip do not.
        /// </summary>
        [UsedImplicitly, System.Reflection.Obfuscation]
        private void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                IsEnableSetConn = false;
                Id = Guid.Empty;
                FileName = "";
                ProxyPlatform = ProxyPlatformType.Torvoto;
                Ip = "";
                Port = "1883";
                DeviceID = "$sn";
                MqttVersion = MqttVersionType.A;
                KeepAlive = "60";
                PushMethod = PushCycleType.PeriodicPush;
                PushCycleTime = "5";
                TimiUnit = TimiUnitType.s;
                IsAuthentication = false;
                AuthenticationType = AuthenticationType.custom;
                UserName = "";
                Password = "";
                ConnectMethod = ConnectType.TCPCConnect;
                ClientSecure = Guid.Empty;
                CASecure = Guid.Empty;
                Secretkey = Guid.Empty;
                ClientSecureName = "";
                CASecureName = "";
                SecretkeyName = "";
                IsEnableOfflineCache = false;
                StorageMethod = MqttStorageType.Locality;
                ReportingInterval = "100";
                SamplingInterval = "10";
                IsEnableCompress = false;
                Algorithm = AlgorithmType.Brotli;
                TagId = 0;
                TagName = "";
                AddressMonitor = AddressMonitorInternalType.Write;
                VariableType = VariableType.Constant;
                UseDeviceSN = true;
                UseCustomString = false;
                MaxStringLength = 2;
                // A fresh AddressInfo child is created here, so a new object starts with a
                // non-null VariableTypeAddress and Save writes an address DTO for it.
                VariableTypeAddress = AddressInfo.CreateAsChild();

            }
            // The base call comes after the using block, so every default is already in place when
            // it runs.
            base.Child_Create();
        }
        #endregion            

        #region   --加载时重写

        /// <summary>
        /// Child fetch through the data portal; the DTO is passed on to Child_Fetch.
        /// </summary>
        public static ConnectionConfigNormalInfo FetchAsChild(ConnectionConfigNormalDto connNormalConfigInfoDto)
        {
            return DataPortal.FetchChild<ConnectionConfigNormalInfo>(connNormalConfigInfoDto);
        }

        [UsedImplicitly, System.Reflection.Obfuscation]
        private void Child_Fetch(ConnectionConfigNormalDto connectionConfigNormalDto)
        {
            // A null DTO throws before any property is touched.
            if (connectionConfigNormalDto == null)
                throw new ArgumentNullException("connectionConfigNormalDto");

            using (BypassPropertyChecks)
            {
                IsEnableSetConn = connectionConfigNormalDto.IsEnableSetConn;
                Id = connectionConfigNormalDto.Id;
                FileName = connectionConfigNormalDto.FileName;
                // Enum values cross between DTO and model through per-type extension methods, the
                // reverse of the ToDto calls in Save.
                ProxyPlatform = connectionConfigNormalDto.ProxyPlatformDto.ProxyPlatformTypeFromDto();
                Ip = connectionConfigNormalDto.Ip;
                Port = connectionConfigNormalDto.Port;
                DeviceID = connectionConfigNormalDto.DeviceID;
                MqttVersion = connectionConfigNormalDto.MqttVersionDto.MqttVersionTypeFromDto();
                KeepAlive = connectionConfigNormalDto.KeepAlive;
                PushMethod = connectionConfigNormalDto.PushMethodDto.PushCycleTypeFromDto();
                PushCycleTime = connectionConfigNormalDto.PushCycleTime;
                TimiUnit = connectionConfigNormalDto.TimiUnitDto.TimiUnitTypeFromDto();
                IsAuthentication = connectionConfigNormalDto.IsAuthentication;
                AuthenticationType = connectionConfigNormalDto.AuthenticationTypeDto.AuthenticationTypeFromDto();
                UserName = connectionConfigNormalDto.UserName;
                Password = connectionConfigNormalDto.Password;
                ConnectMethod = connectionConfigNormalDto.ConnectMethodDto.ConnectTypeFromDto();
                ClientSecure = connectionConfigNormalDto.ClientSecure;
                CASecure = connectionConfigNormalDto.CASecure;
                Secretkey = connectionConfigNormalDto.Secretkey;
                ClientSecureName = connectionConfigNormalDto.ClientSecureName;
                CASecureName = connectionConfigNormalDto.CASecureName;
                SecretkeyName = connectionConfigNormalDto.SecretkeyName;
                IsEnableOfflineCache = connectionConfigNormalDto.IsEnableOfflineCache;
                StorageMethod = connectionConfigNormalDto.MqttStorageDto.MqttStorageTypeFromDto();
                ReportingInterval = connectionConfigNormalDto.ReportingInterval;
                SamplingInterval = connectionConfigNormalDto.SamplingInterval;
                IsEnableCompress = connectionConfigNormalDto.IsEnableCompress;
                Algorithm = connectionConfigNormalDto.AlgorithmDto.AlgorithmTypeFromDto();
                TagId = connectionConfigNormalDto.TagId;
                TagName = connectionConfigNormalDto.TagName;
                // Set to Write regardless of the DTO, matching the fixed value Save writes.
                AddressMonitor = AddressMonitorInternalType.Write;
                VariableType = connectionConfigNormalDto.VariableType.FromDto();
                UseDeviceSN = connectionConfigNormalDto.UseDeviceSN;
                UseCustomString = connectionConfigNormalDto.UseCustomString;
                CustomString = connectionConfigNormalDto.CustomString;
                MaxStringLength = connectionConfigNormalDto.MaxStringLength;
                // The child is rebuilt only when the DTO carries an address; otherwise
                // VariableTypeAddress keeps whatever value it had, and no AddressInfo is created.
                if (connectionConfigNormalDto.VariableTypeAddress != null)
                {
                    VariableTypeAddress = AddressInfo.FetchAsChild(connectionConfigNormalDto.VariableTypeAddress);
                }
            }
        }


        #endregion

        #region --保存时重写


        /// <summary>
        /// Writes every setting into the DTO the caller passes and returns nothing, mirroring
        /// Child_Fetch field for field with enums converted back through the ToDto extensions.
        /// Values are copied as they stand, whether or not any rule is currently broken.
        /// </summary>
        public void Save(ConnectionConfigNormalDto connectionConfigNormalDto)
        {
            #region --添加连接配置文件
            connectionConfigNormalDto.IsEnableSetConn = IsEnableSetConn;
            connectionConfigNormalDto.Id = Id;
            connectionConfigNormalDto.FileName = FileName;
            connectionConfigNormalDto.ProxyPlatformDto = ProxyPlatform.ProxyPlatformTypeToDto();
            connectionConfigNormalDto.Ip = Ip;
            connectionConfigNormalDto.Port = Port;
            connectionConfigNormalDto.DeviceID = DeviceID;
            connectionConfigNormalDto.MqttVersionDto = MqttVersion.MqttVersionTypeToDto();
            connectionConfigNormalDto.KeepAlive = KeepAlive;
            connectionConfigNormalDto.PushMethodDto = PushMethod.PushCycleTypeToDto();
            connectionConfigNormalDto.PushCycleTime = PushCycleTime;
            connectionConfigNormalDto.TimiUnitDto = TimiUnit.TimiUnitTypeToDto();
            connectionConfigNormalDto.IsAuthentication = IsAuthentication;
            connectionConfigNormalDto.AuthenticationTypeDto = AuthenticationType.AuthenticationTypeToDto();
            connectionConfigNormalDto.UserName = UserName;
            connectionConfigNormalDto.Password = Password;
            connectionConfigNormalDto.ConnectMethodDto = ConnectMethod.ConnectTypeToDto();
            connectionConfigNormalDto.ClientSecure = ClientSecure;
            connectionConfigNormalDto.CASecure = CASecure;
            connectionConfigNormalDto.Secretkey = Secretkey;
            connectionConfigNormalDto.ClientSecureName = ClientSecureName;
            connectionConfigNormalDto.CASecureName = CASecureName;
            connectionConfigNormalDto.SecretkeyName = SecretkeyName;
            connectionConfigNormalDto.IsEnableOfflineCache = IsEnableOfflineCache;
            connectionConfigNormalDto.MqttStorageDto = StorageMethod.MqttStorageTypeToDto();
            connectionConfigNormalDto.ReportingInterval = ReportingInterval;
            connectionConfigNormalDto.SamplingInterval = SamplingInterval;
            connectionConfigNormalDto.IsEnableCompress = IsEnableCompress;
            connectionConfigNormalDto.AlgorithmDto = Algorithm.AlgorithmTypeToDto();
            connectionConfigNormalDto.TagId = TagId;
            connectionConfigNormalDto.TagName = TagName;
            // Always Write, independent of the AddressMonitor property's current value.
            connectionConfigNormalDto.AddressMonitorDto = AddressMonitorInternalTypeDto.Write;
            connectionConfigNormalDto.VariableType = VariableType.ToDto();
            connectionConfigNormalDto.UseDeviceSN = UseDeviceSN;
            connectionConfigNormalDto.UseCustomString = UseCustomString;
            connectionConfigNormalDto.CustomString = CustomString;
            connectionConfigNormalDto.MaxStringLength = MaxStringLength;
            // When the child exists, an AddressInfoDto is created only if the DTO has none, so an
            // existing one is reused and overwritten by the child's own Save. A null child leaves
            // the DTO's address untouched.
            if (VariableTypeAddress != null)
            {
                if (connectionConfigNormalDto.VariableTypeAddress == null) { connectionConfigNormalDto.VariableTypeAddress = new AddressInfoDto(); }
                VariableTypeAddress.Save(connectionConfigNormalDto.VariableTypeAddress);
            }
            #endregion
        }
        #endregion


    }

}
