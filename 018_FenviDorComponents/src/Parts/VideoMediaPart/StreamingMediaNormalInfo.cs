/*
 * Holds the general streaming-media settings of a video media part as a CSLA child business
 * object: an output format, a media source choice, three alternative source values (URL, IP
 * address, FlexService number), a port, and three addresses with their enabling flags. New objects
 * get default children from Child_Create, stored ones are rebuilt from a
 * StreamingMediaNormalInfoDto through FetchAsChild and Child_Fetch, and Save writes the current
 * state back into a DTO. Validation is split three ways: lambda rules registered in
 * AddBusinessRules, Dependency rules that rerun those lambdas when a governing flag or MediaSource
 * changes, and OnChildChanged, which re-checks a property when its child object is edited.
 * OnPropertyChanged disables the three source children and re-enables only the one matching
 * MediaSource. The URL, IP address and FlexService number rules likewise report errors only for
 * the selected source.
 */
namespace FenviDor.Components.Parts.VideoMediaPart
{
    using System;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using Csla;
    using Csla.Core;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using ICSharpCode.Core;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Hmi.Components.Parts.VideoMediaPart;
    using System.Linq;

    /// <summary>
    /// 流媒体通用配置项对象
    /// </summary>
    [Serializable]
    public class StreamingMediaNormalInfo : XmlModelBase<StreamingMediaNormalInfo>
    {
        /// <summary>
        /// 格式属性定义
        /// </summary>
        public static readonly PropertyInfo<StreamingMediaFormat> FormatProperty = RegisterProperty(c => c.Format);
        
        /// <summary>
        /// 通用配置项格式属性
        /// </summary>
        public StreamingMediaFormat Format
        {
            get
            {
                return GetProperty(FormatProperty);
            }

            set
            {
                SetProperty(FormatProperty, value);
            }
        }

        /// <summary>
        /// 使用寄存器控制开启关闭属性定义
        /// </summary>
        public static readonly PropertyInfo<bool> UseRegisterControlProperty = RegisterProperty(c => c.UseRegisterControl);
        
        /// <summary>
        /// 使用寄存器控制开启关闭属性
        /// </summary>
        public bool UseRegisterControl
        {
            get
            {
                return GetProperty(UseRegisterControlProperty);
            }

            // Changing this flag reruns the RegisterControlAddress rule through the Dependency
            // rule in AddBusinessRules. Switching it off therefore clears a missing-address error,
            // and switching it on can raise one.
            set
            {
                SetProperty(UseRegisterControlProperty, value);
            }
        }

        /// <summary>
        /// 寄存器控制地址属性定义
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> RegisterControlAddressProperty = RegisterProperty(c => c.RegisterControlAddress, RelationshipTypes.Child);

        /// <summary>
        /// 寄存器控制地址属性
        /// </summary>
        public AddressInfo RegisterControlAddress
        {
            get
            {
                return GetProperty(RegisterControlAddressProperty);
            }

            // The setter is private, so the child instance is replaced only by Child_Create and
            // Child_Fetch. Callers edit the existing AddressInfo, which is registered with
            // RelationshipTypes.Child so its edits arrive in OnChildChanged.
            private set
            {
                SetProperty(RegisterControlAddressProperty, value);
            }
        }

        /// <summary>
        /// 媒体来源属性定义
        /// </summary>
        public static readonly PropertyInfo<MediaSource> MediaSourceProperty = RegisterProperty(c => c.MediaSource);

        /// <summary>
        /// 媒体来源属性
        /// </summary>
        public MediaSource MediaSource
        {
            get
            {
                return GetProperty(MediaSourceProperty);
            }

            // Setting this runs OnPropertyChanged, which toggles Enable on the three source
            // children. The Dependency rule on MediaSource also reruns the URL, IP address and
            // FlexService number rules, because each of those rules reads MediaSource.
            set
            {
                SetProperty(MediaSourceProperty, value);
            }
        }

        /// <summary>
        /// URL属性定义
        /// </summary>
        public static readonly PropertyInfo<StringInfo> URLProperty = RegisterProperty(c => c.URL, RelationshipTypes.Child);

        /// <summary>
        /// URL属性
        /// </summary>
        public StringInfo URL
        {
            get
            {
                return GetProperty(URLProperty);
            }

            // Same private-setter pattern as RegisterControlAddress. URL, IPAddress, Port and
            // FlexServiceNumber are all StringInfo children whose Type decides whether their rule
            // looks at Constant at all.
            private set
            {
                SetProperty(URLProperty, value);
            }
        }

        /// <summary>
        /// IP地址属性定义
        /// </summary>
        public static readonly PropertyInfo<StringInfo> IPAddressProperty = RegisterProperty(c => c.IPAddress, RelationshipTypes.Child);

        /// <summary>
        /// IP地址属性
        /// </summary>
        public StringInfo IPAddress
        {
            get
            {
                return GetProperty(IPAddressProperty);
            }

            private set
            {
                SetProperty(IPAddressProperty, value);
            }
        }

        /// <summary>
        /// 端口属性定义
        /// </summary>
        public static readonly PropertyInfo<StringInfo> PortProperty = RegisterProperty(c => c.Port, RelationshipTypes.Child);

        /// <summary>
        /// 端口属性
        /// </summary>
        public StringInfo Port
        {
            get
            {
                return GetProperty(PortProperty);
            }

            private set
            {
                SetProperty(PortProperty, value);
            }
        }

        /// <summary>
        /// FlexService号码属性定义
        /// </summary>
        public static readonly PropertyInfo<StringInfo> FlexServiceNumberProperty = RegisterProperty(c => c.FlexServiceNumber, RelationshipTypes.Child);

        /// <summary>
        /// FlexService号码属性
        /// </summary>
        public StringInfo FlexServiceNumber
        {
            get
            {
                return GetProperty(FlexServiceNumberProperty);
            }

            private set
            {
                SetProperty(FlexServiceNumberProperty, value);
            }
        }

        /// <summary>
        /// 切换流媒体开关地址定义
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> SwitchAddressProperty = RegisterProperty(c => c.SwitchAddress, RelationshipTypes.Child);

        /// <summary>
        /// 切换流媒体开关地址属性
        /// </summary>
        public AddressInfo SwitchAddress
        {
            get
            {
                return GetProperty(SwitchAddressProperty);
            }

            private set
            {
                SetProperty(SwitchAddressProperty, value);
            }
        }

        /// <summary>
        /// 使用双击流媒体开关属性定义
        /// </summary>
        public static readonly PropertyInfo<bool> UseDoubleClickSFSProperty = RegisterProperty(c => c.UseDoubleClickSFS);

        /// <summary>
        /// 使用双击流媒体开关属性
        /// </summary>
        public bool UseDoubleClickSFS
        {
            get
            {
                return GetProperty(UseDoubleClickSFSProperty);
            }

            set
            {
                SetProperty(UseDoubleClickSFSProperty, value);
            }
        }

        /// <summary>
        /// 使用地址切换流媒体开关属性定义
        /// </summary>
        public static readonly PropertyInfo<bool> UseAddressSFSProperty = RegisterProperty(c => c.UseAddressSFS);

        /// <summary>
        /// 使用地址切换流媒体开关属性
        /// </summary>
        public bool UseAddressSFS
        {
            get
            {
                return GetProperty(UseAddressSFSProperty);
            }

            // Governs the SFSAddress rule the same way UseRegisterControl governs
            // RegisterControlAddress; the Dependency rule reruns the SFSAddress check whenever
            // this flips.
            set
            {
                SetProperty(UseAddressSFSProperty, value);
            }
        }

        /// <summary>
        /// SFS地址属性定义
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> SFSAddressProperty = RegisterProperty(c => c.SFSAddress, RelationshipTypes.Child);

        /// <summary>
        /// SFS地址属性
        /// </summary>
        public AddressInfo SFSAddress
        {
            get
            {
                return GetProperty(SFSAddressProperty);
            }

            private set
            {
                SetProperty(SFSAddressProperty, value);
            }
        }

        /// <summary>
        /// URL无效提示信息
        /// </summary>
        private static readonly string INVAILD_URL = StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.StreamingMediaNormal.INVAILD_URL}");
        
        /// <summary>
        /// IP地址无效提示信息
        /// </summary>
        private static readonly string INVAILD_IP_ADDRESS = StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.StreamingMediaNormal.INVAILD_IP_ADDRESS}");

        /// <summary>
        /// FlexService号码无效提示信息
        /// </summary>
        private static readonly string INVAILD_FLEX_SERVICE_NUMBER = StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.StreamingMediaNormal.INVAILD_FLEX_SERVICE_NUMBER}");
        
        /// <summary>
        /// 端口无效提示信息
        /// </summary>
        private static readonly string INVAILD_PORT = StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.StreamingMediaNormal.INVAILD_PORT}");

        /// <summary>
        /// IP地址验证规则正则表达式字段
        /// </summary>
        private Regex regexIPAddress = new Regex("^([0-9]|[1-9]\\d|1\\d\\d|2[0-4]\\d|25[0-5])\\.(([0-9]|[1-9]\\d|1\\d\\d|2[0-4]\\d|25[0-5])\\.){2}([0-9]|[1-9]\\d|1\\d\\d|2[0-4]\\d|25[0-5])$", RegexOptions.Compiled);

        /// <summary>
        /// FlexService号码验证规则正则表达式字段
        /// </summary>
        private Regex regexFlexServiceNumber = new Regex(@"^\d{6,9}$", RegexOptions.Compiled);

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamingMediaNormalInfo" /> class.
        /// </summary>
        private StreamingMediaNormalInfo()
        {
        }

        /// <summary>
        /// 创建一个流媒体通用配置对象实例
        /// </summary>
        /// <returns>流媒体通用配置对象实例</returns>
        public static StreamingMediaNormalInfo CreateAsChild()
        {
            // Goes through the CSLA data portal as a child, which reaches Child_Create and builds
            // every default child. The caller receives a fully populated instance rather than one
            // with null children.
            return DataPortal.CreateChild<StreamingMediaNormalInfo>();
        }

        /// <summary>
        /// 创建一个流媒体通用配置对象实例
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters assign the default children and their
            // settings without per-property authorization and rule checks firing on half-built
            // state.
            using (BypassPropertyChecks)
            {
                // 创建默认寄存器控制地址
                this.RegisterControlAddress = AddressInfo.CreateAsChild(); 

                // 创建默认url信息
                this.URL = StringInfo.CreateAsChild();

                // 创建默认返回类型FlexService号码变量
                this.FlexServiceNumber = StringInfo.CreateAsChild();
                // The default has nine digits, so it satisfies the 6-to-9-digit FlexService
                // pattern when the constant is checked.
                this.FlexServiceNumber.Constant = "123456789";
                this.FlexServiceNumber.Variable.DataType = DataType.Int;

                // 创建默认返回类型IP地址变量
                this.IPAddress = StringInfo.CreateAsChild();
                // Each of the four dot-separated parts lies within 0–255 without a leading zero,
                // so this default matches regexIPAddress.
                this.IPAddress.Constant = "192.168.100.22";
                this.IPAddress.Variable.DataType = DataType.String;

                // 创建默认返回类型端口变量
                this.Port = StringInfo.CreateAsChild();
                // "8888" parses as a uint and is not above 65535, so AddPortRule accepts this
                // default.
                this.Port.Constant = "8888";
                this.Port.Variable.DataType = DataType.Int;
                this.Port.Variable.DataTypeIsVisible = false;

                // 创建默认流媒体开关地址
                this.SwitchAddress = AddressInfo.CreateAsChild();
                // SwitchAddress and SFSAddress both start as Word addresses with no abbreviation,
                // so the SwitchAddress rule reports a missing address until one is filled in.
                this.SwitchAddress.AddressType = AddressType.Word;

                // 创建默认地址切换流媒体视频开关
                this.SFSAddress = AddressInfo.CreateAsChild();
                this.SFSAddress.AddressType = AddressType.Word;

                // 设置URL可用读写寄存器
                this.URL.Variable.SpecifiedRegisterId = GetRWSpecifiedRegisterId();
                this.URL.Variable.DataTypeIsVisible = false;
                // RegCount is set per field: 128 for URL, 2 for FlexService number and 4 for IP
                // address. Port keeps whatever StringInfo.CreateAsChild gave it.
                this.URL.Variable.RegCount = 128;

                // 设置FlexService号码可用读写寄存器
                this.FlexServiceNumber.Variable.SpecifiedRegisterId = GetRWSpecifiedRegisterId();
                this.FlexServiceNumber.Variable.DataTypeIsVisible = false;
                this.FlexServiceNumber.Variable.RegCount = 2;
                
                // 设置IP地址可用读写寄存器
                this.IPAddress.Variable.SpecifiedRegisterId = GetRWSpecifiedRegisterId();
                this.IPAddress.Variable.DataTypeIsVisible = false;
                this.IPAddress.Variable.RegCount = 4;

                // 设置端口可用读写寄存器
                this.Port.Variable.SpecifiedRegisterId = GetRWSpecifiedRegisterId();
                this.Port.Variable.DataTypeIsVisible = false;
            }

            // Runs after the using block ends, so whatever the base does on creation sees all
            // children already present.
            base.Child_Create();
        }

        /// <summary>
        ///  属性修改后执行操作
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            // The base call comes first, so the normal change notification for the property is
            // raised before the source children are toggled.
            base.OnPropertyChanged(propertyName);
            if (propertyName == MediaSourceProperty.Name)
            {
                // All three are disabled first so that a previously selected source does not stay
                // enabled. Switching URL to IPAddress leaves URL disabled and IPAddress enabled. A
                // MediaSource value outside the three cases leaves all three disabled.
                this.URL.Enable = false;
                this.IPAddress.Enable = false;
                this.FlexServiceNumber.Enable = false;

                switch (this.MediaSource)
                {
                    case MediaSource.URL:
                        this.URL.Enable = true;
                        break;
                    case MediaSource.IPAddress:
                        this.IPAddress.Enable = true;
                        break;
                    case MediaSource.FlexServiceNumber:
                        this.FlexServiceNumber.Enable = true;
                        break;
                }
            }
        }

        /// <summary>
        /// 子对象改变后执行操作
        /// </summary>
        /// <param name="e">子对象改变事件参数</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // The else-if chain handles at most one branch per event, and the flag conditions skip
            // edits to inactive children. Editing IPAddress while MediaSource is URL fails its own
            // test, then fails the Port, SwitchAddress and SFSAddress comparisons too, so nothing
            // is re-checked.
            if (e.ChildObject == this.RegisterControlAddress && this.UseRegisterControl)
            {
                // 启用寄存器控制地址有效性验证
                this.CheckRulesAndNotifyChanged(RegisterControlAddressProperty);
            }
            else if (e.ChildObject == this.URL && this.MediaSource == MediaSource.URL)
            {
                // 媒体来源是URL时 URL有效性
                this.CheckRulesAndNotifyChanged(URLProperty);
            }
            else if (e.ChildObject == this.IPAddress && this.MediaSource == MediaSource.IPAddress)
            {
                // 媒体来源类型是IP地址时 IP地址有效性
                this.CheckRulesAndNotifyChanged(IPAddressProperty);
            }
            else if (e.ChildObject == this.FlexServiceNumber && this.MediaSource == MediaSource.FlexServiceNumber)
            {
                // 媒体来源类型是FlexService时 FlexService号码有效性
                this.CheckRulesAndNotifyChanged(FlexServiceNumberProperty);
            }
            else if (e.ChildObject == this.Port)
            {
                // 端口有效性
                this.CheckRulesAndNotifyChanged(PortProperty);
            }
            else if (e.ChildObject == this.SwitchAddress)
            {
                // 流媒体开关地址有效性
                this.CheckRulesAndNotifyChanged(SwitchAddressProperty);
            }
            else if (e.ChildObject == this.SFSAddress && this.UseAddressSFS)
            {
                // 地址切换流媒体视频开关有效性
                this.CheckRulesAndNotifyChanged(SFSAddressProperty);
            }
        }

        /// <summary>
        /// 加载验证规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The base registers its rules first. The Dependency rules below are needed because
            // each lambda rule reads a flag or MediaSource. Without them, turning
            // UseRegisterControl off would leave a stale error on RegisterControlAddress until
            // that child was edited again.
            base.AddBusinessRules();

            // 启用使用寄存器控制属性改变时修改寄存器控制的验证
            this.BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(UseRegisterControlProperty, RegisterControlAddressProperty));

            // 启用地址切换流媒体开关并使用地址来填写时修改填写地址的验证
            this.BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(UseAddressSFSProperty, SFSAddressProperty));
            
            // 媒体来源属性改变时修改IP地址FlexService号码URL的验证
            this.BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(MediaSourceProperty, IPAddressProperty, FlexServiceNumberProperty, URLProperty));

            // 寄存器控制属性填写地址有效性设置
            this.AddRegisterControlAddressRule();

            // 流媒体开关地址填写地址有效性设置
            this.AddSwitchAddressRule();

            // 地址切换流媒体视频开关地址有效性设置
            this.AddSFSAddressRule();

            // IP地址有效性验证
            this.AddIPAddressRule();

            // FlexService号码有效性验证
            this.AddFlexServiceNumberRule();

            // 端口有效性验证
            this.AddPortRule();

            // URL有效性验证
            this.AddURLRule();
        }
        #region AddBusinessRules

        /// <summary>
        /// 寄存器控制属性填写地址有效性设置
        /// </summary>
        private void AddRegisterControlAddressRule()
        {
            // Attached to RegisterControlAddressProperty. It reports the shared address-required
            // message only while UseRegisterControl is true and the address abbreviation is empty.
            Csla.Rules.CommonRules.Lambda addressRule = new Csla.Rules.CommonRules.Lambda(RegisterControlAddressProperty, t =>
            {
                // t.Target is the object being validated; the as-cast gives it the concrete type
                // so its flags and children can be read.
                StreamingMediaNormalInfo p = t.Target as StreamingMediaNormalInfo;
                if (p.UseRegisterControl)
                {
                    if (p.RegisterControlAddress.Abbreviation == string.Empty)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));
                    }
                }
            });

            this.BusinessRules.AddRule(addressRule);
        }

        /// <summary>
        /// 流媒体开关地址填写地址有效性设置
        /// </summary>
        private void AddSwitchAddressRule()
        {
            Csla.Rules.CommonRules.Lambda addressRule = new Csla.Rules.CommonRules.Lambda(SwitchAddressProperty, t =>
            {
                var p = t.Target as StreamingMediaNormalInfo;
                // Unlike the register-control and SFS addresses, the switch address has no
                // enabling flag, so an empty abbreviation is always an error.
                if (p.SwitchAddress.Abbreviation == string.Empty)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));

                }
            });

            this.BusinessRules.AddRule(addressRule);
        }

        /// <summary>
        /// 地址切换流媒体视频开关地址有效性验证
        /// </summary>
        private void AddSFSAddressRule()
        {
            Csla.Rules.CommonRules.Lambda addressRule = new Csla.Rules.CommonRules.Lambda(SFSAddressProperty, t =>
            {
                StreamingMediaNormalInfo p = t.Target as StreamingMediaNormalInfo;
                // When UseAddressSFS is false, an unset SFSAddress is accepted.
                if (p.UseAddressSFS)
                {
                    if (p.SFSAddress.Abbreviation == string.Empty)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));

                    }
                }
            });

            this.BusinessRules.AddRule(addressRule);
        }

        /// <summary>
        /// URL有效性验证
        /// </summary>
        private void AddURLRule()
        {
            Csla.Rules.CommonRules.Lambda urlRule = new Csla.Rules.CommonRules.Lambda(URLProperty, t =>
            {
                StreamingMediaNormalInfo p = t.Target as StreamingMediaNormalInfo;
                if (p.MediaSource == MediaSource.URL)
                {
                    // Only a Fixed URL has its Constant checked; any other Type passes this rule
                    // untouched.
                    if (p.URL.Type == StringInfoType.Fixed)
                    {
                        // A null constant or one shorter than three characters fails. "ab" gives
                        // INVAILD_URL, while "abc" passes. No further format check is made.
                        if (p.URL.Constant == null || p.URL.Constant.Length < 3)
                        {
                            t.AddErrorResult(INVAILD_URL);
                        }
                    }
                }
            });

            this.BusinessRules.AddRule(urlRule);
        }

        /// <summary>
        /// IP地址有效性验证
        /// </summary>
        private void AddIPAddressRule()
        {
            Csla.Rules.CommonRules.Lambda ipAddressRule = new Csla.Rules.CommonRules.Lambda(IPAddressProperty, t =>
            {
                StreamingMediaNormalInfo p = t.Target as StreamingMediaNormalInfo;
                if (p.MediaSource == MediaSource.IPAddress)
                {
                    if (p.IPAddress.Type == StringInfoType.Fixed)
                    {
                        if (!regexIPAddress.IsMatch(p.IPAddress.Constant))
                        {
                            t.AddErrorResult(INVAILD_IP_ADDRESS);
                        }
                    }
                }
            });

            this.BusinessRules.AddRule(ipAddressRule);
        }

        /// <summary>
        /// FlexService号码有效性验证
        /// </summary>
        private void AddFlexServiceNumberRule()
        {
            Csla.Rules.CommonRules.Lambda flexServiceNumberRule = new Csla.Rules.CommonRules.Lambda(FlexServiceNumberProperty, t =>
            {
                StreamingMediaNormalInfo p = t.Target as StreamingMediaNormalInfo;
                if (p.MediaSource == MediaSource.FlexServiceNumber)
                {
                    if (p.FlexServiceNumber.Type == StringInfoType.Fixed)
                    {
                        // The whole constant must be 6 to 9 digits. "12345" (five digits) and
                        // "1234567890" (ten digits) both fail, as does anything containing a
                        // non-digit.
                        if (!regexFlexServiceNumber.IsMatch(p.FlexServiceNumber.Constant))
                        {
                            t.AddErrorResult(INVAILD_FLEX_SERVICE_NUMBER);
                        }
                    }
                }
            });

            this.BusinessRules.AddRule(flexServiceNumberRule);
        }

        /// <summary>
        /// 端口有效性验证
        /// </summary>
        private void AddPortRule()
        {
            Csla.Rules.CommonRules.Lambda portRule = new Csla.Rules.CommonRules.Lambda(PortProperty, t =>
            {
                // This rule does not look at MediaSource, so a Fixed port is validated whichever
                // source is selected.
                StreamingMediaNormalInfo p = t.Target as StreamingMediaNormalInfo;

                uint v = 0;

                if (p.Port.Type == StringInfoType.Fixed)
                {
                    // TryParse into uint rejects negatives and non-numeric text, and the upper
                    // bound caps the value at 65535. "65535" and "0" pass, while "65536", "-1" and
                    // "80a" all give INVAILD_PORT.
                    if (!uint.TryParse(p.Port.Constant, out v) || v > 65535)
                    {
                        t.AddErrorResult(INVAILD_PORT);
                    }
                }
            });

            this.BusinessRules.AddRule(portRule);
        }

        #endregion AddBusinessRules

        /// <summary>
        /// 获取设备类型中可读写的寄存器id
        /// </summary>
        /// <returns>寄存器Id</returns>
        private static uint GetRWSpecifiedRegisterId()
        {
            // Resolves the device manager from the IoC container and takes the Id of the first
            // local register named "RW". LINQ First throws InvalidOperationException when no
            // register has that name.
            return IoC.Resolve<FenviDor.Models.HMI.IAddressDeviceManager>().GetLocalDeviceInfo().Registers.Where(t => t.Name == "RW").First().Id;
        }
        #region Business methods

        /// <summary>
        /// 创建子对象
        /// </summary>
        /// <param name="streamingMediaNormalInfoDto">媒体通用数据传输对象</param>
        /// <returns>流媒体通用配置对象实例</returns>
        public static StreamingMediaNormalInfo FetchAsChild(StreamingMediaNormalInfoDto streamingMediaNormalInfoDto)
        {
            // Reaches Child_Fetch through the data portal, not Child_Create. Children are
            // therefore populated only from what the DTO carries.
            return DataPortal.FetchChild<StreamingMediaNormalInfo>(streamingMediaNormalInfoDto);
        }

        /// <summary>
        /// 通过数据传输对象创建本地对象
        /// </summary>
        /// <param name="streamingMediaNormalInfoDto">流媒体通用配置项数据传输对象</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(StreamingMediaNormalInfoDto streamingMediaNormalInfoDto)
        {
            // A null DTO is rejected up front, since every line below dereferences it.
            if (streamingMediaNormalInfoDto == null)
	        {
                throw new ArgumentNullException("streamingMediaNormalInfoDto");
	        }

	        // Loading runs under BypassPropertyChecks so the assignments do not trigger
	        // per-property rule checks one at a time while the object is only partly restored.
	        using (BypassPropertyChecks)
            {
                this.Format = streamingMediaNormalInfoDto.Format.FromDto();
                this.UseRegisterControl = streamingMediaNormalInfoDto.UseRegisterControl;
                // When the DTO has no RegisterControlAddress, the property is left unset, which is
                // null on this fetch path. Save skips null children, so such an object writes back
                // without creating that DTO part. The same pattern holds for each child below.
                if (streamingMediaNormalInfoDto.RegisterControlAddress != null)
	            {
                    this.RegisterControlAddress = AddressInfo.FetchAsChild(streamingMediaNormalInfoDto.RegisterControlAddress);
	            }

                // Format and MediaSource are converted from their DTO forms with FromDto,
                // mirroring the ToDto calls in Save.
                this.MediaSource = streamingMediaNormalInfoDto.MediaSource.FromDto();
                if (streamingMediaNormalInfoDto.URL != null)
	            {
                    this.URL = StringInfo.FetchAsChild(streamingMediaNormalInfoDto.URL);
	            }

                if (streamingMediaNormalInfoDto.IPAddress != null)
	            {
                    this.IPAddress = StringInfo.FetchAsChild(streamingMediaNormalInfoDto.IPAddress);
	            }

                if (streamingMediaNormalInfoDto.Port != null)
	            {
                    this.Port = StringInfo.FetchAsChild(streamingMediaNormalInfoDto.Port);
	            }

                if (streamingMediaNormalInfoDto.FlexServiceNumber != null)
	            {
                    this.FlexServiceNumber = StringInfo.FetchAsChild(streamingMediaNormalInfoDto.FlexServiceNumber);
	            }

                if (streamingMediaNormalInfoDto.SwitchAddress != null)
	            {
                    this.SwitchAddress = AddressInfo.FetchAsChild(streamingMediaNormalInfoDto.SwitchAddress);
	            }

                this.UseDoubleClickSFS = streamingMediaNormalInfoDto.UseDoubleClickSFS;
                this.UseAddressSFS = streamingMediaNormalInfoDto.UseAddressSFS;

                if (streamingMediaNormalInfoDto.SFSAddress != null)
	            {
                    this.SFSAddress = AddressInfo.FetchAsChild(streamingMediaNormalInfoDto.SFSAddress);
	            }
            }
        }

        /// <summary>
        /// 更新数据传输对象
        /// </summary>
        /// <param name="streamingMediaNormalInfoDto">流媒体通用配置项数据传输对象</param>
        public void Save(StreamingMediaNormalInfoDto streamingMediaNormalInfoDto)
        {
            // Save writes into a caller-supplied DTO rather than returning a new one, so a null
            // target is rejected.
            if (streamingMediaNormalInfoDto == null)
            {
                throw new ArgumentNullException("streamingMediaNormalInfoDto");
            }

            streamingMediaNormalInfoDto.Format = this.Format.ToDto();
            streamingMediaNormalInfoDto.UseRegisterControl = this.UseRegisterControl;
            // An existing DTO child is reused and a new one is created only when missing, so
            // RegisterControlAddress.Save fills either. A null child on this object leaves the
            // DTO's corresponding part as it was.
            if (this.RegisterControlAddress != null)
            {
                if (streamingMediaNormalInfoDto.RegisterControlAddress == null)
	            {
                    streamingMediaNormalInfoDto.RegisterControlAddress = new AddressInfoDto();
	            }

                this.RegisterControlAddress.Save(streamingMediaNormalInfoDto.RegisterControlAddress);
            }

            // MediaSource is written even when some source children are null. The enable state set
            // in OnPropertyChanged is not written here; Save writes only the properties shown.
            streamingMediaNormalInfoDto.MediaSource = this.MediaSource.ToDto();
            if (this.URL != null)
            {
                if (streamingMediaNormalInfoDto.URL == null)
	            {
                    streamingMediaNormalInfoDto.URL = new StringInfoDto();
	            }

                this.URL.Save(streamingMediaNormalInfoDto.URL);
            }

            if (this.IPAddress != null)
            {
                if (streamingMediaNormalInfoDto.IPAddress == null)
	            {
                    streamingMediaNormalInfoDto.IPAddress = new StringInfoDto();
	            }

                this.IPAddress.Save(streamingMediaNormalInfoDto.IPAddress);
            }

            if (this.Port != null)
            {
                if (streamingMediaNormalInfoDto.Port == null)
	            {
                    streamingMediaNormalInfoDto.Port = new StringInfoDto();
	            }

                this.Port.Save(streamingMediaNormalInfoDto.Port);
            }

            if (this.FlexServiceNumber != null)
            {
                if (streamingMediaNormalInfoDto.FlexServiceNumber == null)
                {
                    streamingMediaNormalInfoDto.FlexServiceNumber = new StringInfoDto();
                }

                this.FlexServiceNumber.Save(streamingMediaNormalInfoDto.FlexServiceNumber);
            }
            
            if (this.SwitchAddress != null)
            {
                if (streamingMediaNormalInfoDto.SwitchAddress == null)
                {
                    streamingMediaNormalInfoDto.SwitchAddress = new AddressInfoDto();
                }

                this.SwitchAddress.Save(streamingMediaNormalInfoDto.SwitchAddress);
            }

            // Both flags are plain booleans copied directly. SFSAddress follows the same
            // reuse-or-create pattern as the other child DTOs.
            streamingMediaNormalInfoDto.UseDoubleClickSFS = this.UseDoubleClickSFS;
            streamingMediaNormalInfoDto.UseAddressSFS = this.UseAddressSFS;

            if (this.SFSAddress != null)
            {
                if (streamingMediaNormalInfoDto.SFSAddress == null)
                {
                    streamingMediaNormalInfoDto.SFSAddress = new AddressInfoDto();
                }

                this.SFSAddress.Save(streamingMediaNormalInfoDto.SFSAddress);
            }
        }
        #endregion
    }
}
