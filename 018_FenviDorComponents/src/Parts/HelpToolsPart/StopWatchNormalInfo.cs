/*
 * Holds the stopwatch part's general settings: a bit address that starts and stops it, a bit
 * address that resets it, an optional word result address switched on by IsResultAddress, and a
 * font setting. Instances come from CreateAsChild, which builds default child addresses, or from
 * FetchAsChild, which loads them from a StopWatchNormalInfoDto. Save writes them back into such a
 * record. Create, fetch and deserialize all end in Init. Init hooks the three address children so
 * that edits inside them re-run the Lambda rules registered in AddBusinessRules. Each rule reports
 * at most one error: an invalid address first, otherwise an empty abbreviation.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    #region StopWatchNormalInfo

    /// <summary>
    /// 跑表数据域对象类。
    /// </summary>
    [Serializable]
    public class StopWatchNormalInfo 
        : XmlModelBase<StopWatchNormalInfo>
    {
        /// <summary>
        /// StartStopAddress property.
        /// </summary>
        /// <remarks>
        /// 开始结束地址
        /// </remarks>
        public static readonly PropertyInfo<AddressInfo> StartStopAddressProperty = RegisterProperty<AddressInfo>(
                c => c.StartStopAddress, 
                RelationshipTypes.Child);

        /// <summary>
        /// 开始结束地址。
        /// </summary>
        public AddressInfo StartStopAddress
        {
            get { return GetProperty(StartStopAddressProperty); }
            // The setter is private, so the address object is replaced only in Child_Create and
            // Child_Fetch. Callers edit the existing child in place, which keeps the
            // PropertyChanged handler attached by Init on the object actually in use.
            private set { SetProperty(StartStopAddressProperty, value); }
        }

        /// <summary>
        /// ResetAddress property.
        /// </summary>
        /// <remarks>
        /// 重置地址
        /// </remarks>
        public static readonly PropertyInfo<AddressInfo> ResetAddressProperty = RegisterProperty<AddressInfo>(
                c => c.ResetAddress, 
                RelationshipTypes.Child);

        /// <summary>
        /// 重置地址。
        /// </summary>
        public AddressInfo ResetAddress
        {
            get { return GetProperty(ResetAddressProperty); }
            // Same private-setter rule as StartStopAddress: the reset address is swapped only
            // during create or fetch, and Init's handler stays on that object.
            private set { SetProperty(ResetAddressProperty, value); }
        }

        /// <summary>
        /// IsResultAddress property.
        /// </summary>
        /// <remarks>
        /// 是否使用返回地址
        /// </remarks>
        public static readonly PropertyInfo<bool> IsResultAddressProperty = RegisterProperty<bool>(
                c => c.IsResultAddress);

        /// <summary>
        /// 是否使用返回地址。
        /// </summary>
        public bool IsResultAddress
        {
            get { return GetProperty(IsResultAddressProperty); }
            // The setter is public; when the flag changes, the Dependency rule added in
            // AddBusinessRules re-runs the ResultAddress rule, whose outcome depends on this flag.
            set { SetProperty(IsResultAddressProperty, value); }
        }
        /// <summary>
        /// ResultAddress property.
        /// </summary>
        /// <remarks>
        /// 返回地址
        /// </remarks>
        public static readonly PropertyInfo<AddressInfo> ResultAddressProperty = RegisterProperty<AddressInfo>(
                c => c.ResultAddress,
                RelationshipTypes.Child);

        /// <summary>
        /// 返回地址。
        /// </summary>
        public AddressInfo ResultAddress
        {
            get { return GetProperty(ResultAddressProperty); }
            // Replaced only during create or fetch; while IsResultAddress is false the object may
            // hold an invalid or empty address without any rule error.
            private set { SetProperty(ResultAddressProperty, value); }
        }



        /// <summary>
        /// FontSetting property
        /// </summary>
        /// <remarks>
        /// 字体设置
        /// </remarks>
        public static readonly PropertyInfo<FontInfo> FontSettingProperty = RegisterProperty<FontInfo>(c => c.FontSetting);

        /// <summary>
        /// Gets or sets FontSetting
        /// <remarks>
        /// 字体设置
        /// </remarks>
        /// </summary>
        public FontInfo FontSetting
        {
            get { return GetProperty(FontSettingProperty); }
            // FontSetting is not watched by Init, so edits inside the font child trigger no rule
            // check on this object.
            set { SetProperty(FontSettingProperty, value); }
        }

        /// <summary>
        /// Private, so instances are made through the data portal via CreateAsChild or
        /// FetchAsChild.
        /// </summary>
        private StopWatchNormalInfo()
        {
        }

        /// <summary>
        /// 创建一个类的子对象。
        /// </summary>
        /// <returns>一个类的新子对象。</returns>
        public static StopWatchNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<StopWatchNormalInfo>();
        }

        /// <summary>
        /// 创建对象时，实现这个方法对一些属性赋初始值。
        /// </summary>
        protected override void Child_Create()
        {
            // Children are assigned with rule checks bypassed, so the Lambda rules do not run
            // against a half-built object, for example while ResultAddress is still null.
            using (BypassPropertyChecks)
            {
                // Start/stop and reset are both bit addresses; Child_Fetch uses the same defaults
                // when the record lacks them.
                StartStopAddress = AddressInfo.CreateAsChild();
                StartStopAddress.AddressType = AddressType.Bit;

                ResetAddress = AddressInfo.CreateAsChild();
                ResetAddress.AddressType = AddressType.Bit;

                ResultAddress = AddressInfo.CreateAsChild();
                // The result address is a word while start/stop and reset are bits; the
                // result rule only checks it when IsResultAddress is true.
                ResultAddress.AddressType = AddressType.Word;

                // Turns off the word-count display for the result address; Child_Fetch sets the
                // same when the record has no result address.
                ResultAddress.WordCountIsVisible = false;

                // A new font child is always made here, whereas Child_Fetch leaves FontSetting
                // unassigned when the record has none.
                FontSetting = FontInfo.CreateAsChild();

                // 初始化自己相关代码
                Init();
            }
            // Base creation runs only after all children exist and the address handlers are
            // attached.
            base.Child_Create();
        }

        /// <summary>
        /// 这个方法由Fetch操作在完成时调用，在该方法中实现初始化Fetch的相关操作。
        /// </summary>
        protected override void OnFetched()
        {
            // Base work first, then Init attaches the address handlers; Child_Fetch calls this
            // after its bypass block, so the children are already in place.
            base.OnFetched();

            // 初始化自己相关代码
            Init();
        }

        /// <summary>
        /// 这个方法在实例状态从流中反序列化后被调用。
        /// </summary>
        /// <param name="context">并流化参数。</param>
        protected override void OnDeserialized(StreamingContext context)
        {
            // Reattaches the address handlers on the deserialized instance, so edits to its
            // addresses keep re-running the rules.
            base.OnDeserialized(context);

            // 初始化自己相关代码
            Init();
        }

        /// <summary>
        /// 初始化自动相关成员
        /// </summary>
        private void Init()
        {
            // Needs all three addresses to be non-null, which Child_Create and Child_Fetch ensure
            // by creating a default child whenever one is missing.
            StartStopAddress.PropertyChanged += StartStopAddress_PropertyChanged;
            ResetAddress.PropertyChanged += ResetAddress_PropertyChanged;
            ResultAddress.PropertyChanged += ResultAddress_PropertyChanged;



        }

        /// <summary>
        /// 开始结束地址属性变化的事件处理器。
        /// </summary>
        private void StartStopAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change inside the start/stop address re-checks this object's
            // StartStopAddress rule; for example, clearing its abbreviation raises the
            // empty-address error.
            CheckRulesAndNotifyChanged(StartStopAddressProperty);
        }



        /// <summary>
        /// 重置地址属性变化的事件处理器。
        /// </summary>
        private void ResetAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Edits inside the reset address re-check the reset rule the same way.
            CheckRulesAndNotifyChanged(ResetAddressProperty);
        }

        /// <summary>
        /// 检查规则。
        /// </summary>
        public void CheckRules()
        {
            // Runs all rules registered in AddBusinessRules at once, including the ResultAddress
            // rule, which adds nothing while IsResultAddress is false.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// 返回地址属性变化的事件处理器。
        /// </summary>
        private void ResultAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Works like the other two handlers, but the rule it re-checks reports errors only
            // while IsResultAddress is true.
            CheckRulesAndNotifyChanged(ResultAddressProperty);
        }

        /// <summary>
        /// 创建一个在 BusinessRules 例程存储的业务规则集合。
        /// <para>
        /// 业务规则跟数据访问规则一样，都是在业务对象的 Validate 验证方法中执行。
        /// 每次保存对象前将会调用这个验证方法。
        /// </para>
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // 增加自己规则
            AddStartStopAddressRule();
          
            AddResetAddressRule();


            // When IsResultAddress changes, the ResultAddress rule runs again. Turning the flag on
            // with an invalid result address yields AddressError at once; turning it off lets the
            // rule pass with no error.
            BusinessRules.AddRule(new Dependency(IsResultAddressProperty, ResultAddressProperty));
            AddResultAddresRule();
        }

        /// <summary>
        /// 开始结束地址规则
        /// </summary>
        private void AddStartStopAddressRule()
        {
            // Two checks in order. An address that fails IsValid gives the AddressError text, and
            // only a valid address with a null or empty abbreviation gives AddressNull. So an
            // address that is both invalid and empty reports only the first error.
            var rule = new Lambda(
                StartStopAddressProperty,
                t =>
                    {
                        // The as-cast yields null for a target of another type, and then neither
                        // branch adds an error.
                        var stopWatchNormalInfo = (t.Target as StopWatchNormalInfo);
                        if (stopWatchNormalInfo != null &&
                            !stopWatchNormalInfo.StartStopAddress.IsValid)
                        {
                            // The message text is looked up from its resource key through
                            // StringParser.Parse each time the rule runs.
                            t.AddErrorResult(
                                StringParser.Parse(
                                    "${res:FenviDor.Components.Parts.HelpToolsPart.StopWatch.AddressError}"));
                        }
                        else
                        {
                            if (stopWatchNormalInfo != null &&
                                string.IsNullOrEmpty(stopWatchNormalInfo.StartStopAddress.Abbreviation))
                            {
                                t.AddErrorResult(
                                    StringParser.Parse(
                                        "${res:FenviDor.Components.Parts.HelpToolsPart.StopWatch.AddressNull}"));
                            }
                        }
                    });

            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 重置地址规则
        /// </summary>
        private void AddResetAddressRule()
        {
            // The same two-step check as the start/stop rule, applied to ResetAddress and sharing
            // its two messages.
            var rule = new Lambda(
                ResetAddressProperty,
                t =>
                {
                    var stopWatchNormalInfo = (t.Target as StopWatchNormalInfo);
                    if (stopWatchNormalInfo != null &&
                        !stopWatchNormalInfo.ResetAddress.IsValid)
                    {
                        t.AddErrorResult(
                            StringParser.Parse(
                                "${res:FenviDor.Components.Parts.HelpToolsPart.StopWatch.AddressError}"));
                    }
                    else
                    {
                        if (stopWatchNormalInfo != null &&
                            string.IsNullOrEmpty(stopWatchNormalInfo.ResetAddress.Abbreviation))
                        {
                            t.AddErrorResult(
                                StringParser.Parse(
                                    "${res:FenviDor.Components.Parts.HelpToolsPart.StopWatch.AddressNull}"));
                        }
                    }
                });

            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 返回地址规则
        /// </summary>
        private void AddResultAddresRule()
        {
            // Unlike the other two rules, nothing is checked while IsResultAddress is false, so an
            // unused result address never blocks the object.
            var rule = new Lambda(
                ResultAddressProperty,
                t =>
                {
                    var stopWatchNormalInfo = (t.Target as StopWatchNormalInfo);
                    if (stopWatchNormalInfo != null &&
                        stopWatchNormalInfo.IsResultAddress)
                    {
                        if (!stopWatchNormalInfo.ResultAddress.IsValid)
                        {
                            t.AddErrorResult(
                                StringParser.Parse(
                                    "${res:FenviDor.Components.Parts.HelpToolsPart.StopWatch.AddressError}"));
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(stopWatchNormalInfo.ResultAddress.Abbreviation))
                            {
                                t.AddErrorResult(
                                    StringParser.Parse(
                                        "${res:FenviDor.Components.Parts.HelpToolsPart.StopWatch.AddressNull}"));
                            }
                        }
                    }
                });

            BusinessRules.AddRule(rule);
        }


        #region Data Access

        /// <summary>
        /// 从跑表通用设置Dto填充跑表数据域对象类。
        /// </summary>
        /// <param name="stopWatchNormalInfoDto">跑表通用设置Dto。</param>
        /// <returns>跑表数据域对象类。</returns>
        public static StopWatchNormalInfo FetchAsChild(StopWatchNormalInfoDto stopWatchNormalInfoDto)
        {
            return DataPortal.FetchChild<StopWatchNormalInfo>(stopWatchNormalInfoDto);
        }

        /// <summary>
        /// Fetch实现方法。
        /// </summary>
        /// <param name="stopWatchNormalInfoDto">StopWatchNormalInfo's Dto.</param>
        [Obfuscation]
        private void Child_Fetch(StopWatchNormalInfoDto stopWatchNormalInfoDto)
        {
            // A null record is rejected before any property is touched.
            if (stopWatchNormalInfoDto == null)
            {
                throw new ArgumentNullException("stopWatchNormalInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // A null address child in the record gets a new default child, as on create, so
                // that Init can subscribe to it.
                if (stopWatchNormalInfoDto.StartStopAddress != null)
                {
                    StartStopAddress = AddressInfo.FetchAsChild(stopWatchNormalInfoDto.StartStopAddress);
                }
                else
                {
                    StartStopAddress = AddressInfo.CreateAsChild();
                    StartStopAddress.AddressType = AddressType.Bit;
                }
                if (stopWatchNormalInfoDto.ResetAddress != null)
                {
                    ResetAddress = AddressInfo.FetchAsChild(stopWatchNormalInfoDto.ResetAddress);
                }
                else
                {
                    ResetAddress = AddressInfo.CreateAsChild();
                    ResetAddress.AddressType = AddressType.Bit;
                }
                // The flag is loaded before ResultAddress; with checks bypassed, the Dependency
                // rule does not fire during loading.
                IsResultAddress = stopWatchNormalInfoDto.IsResultAddress;
                if (stopWatchNormalInfoDto.ResultAddress != null)
                {
                    ResultAddress = AddressInfo.FetchAsChild(stopWatchNormalInfoDto.ResultAddress);
                }
                else
                {
                    ResultAddress = AddressInfo.CreateAsChild();
                    ResultAddress.AddressType = AddressType.Word;
                    ResultAddress.WordCountIsVisible = false;
                }

                // Without a font in the record, FontSetting is left unassigned, unlike the three
                // addresses, which always get a default.
                if (stopWatchNormalInfoDto.FontSetting != null)
                {
                    FontSetting = FontInfo.FetchAsChild(stopWatchNormalInfoDto.FontSetting);
                }
            }

            // Called after the bypass block ends, so Init subscribes to the loaded or default
            // address children.
            OnFetched();
        }



        /// <summary>
        /// 将跑表数据域对象类写入跑表通用设置Dto。
        /// </summary>
        /// <param name="stopWatchNormalInfoDto">跑表通用设置Dto。</param>
        public void Save(StopWatchNormalInfoDto stopWatchNormalInfoDto)
        {
            // Rejects a null target record before writing anything.
            if (stopWatchNormalInfoDto == null)
            {
                throw new ArgumentNullException("stopWatchNormalInfoDto");
            }

            // Each child is written only when present. An existing child record is filled in
            // place, and a new one is allocated only when the record lacks it.
            if (StartStopAddress != null)
            {
                if (stopWatchNormalInfoDto.StartStopAddress == null)
                {
                    stopWatchNormalInfoDto.StartStopAddress = new AddressInfoDto();
                }

                StartStopAddress.Save(stopWatchNormalInfoDto.StartStopAddress);
            }

            if (ResetAddress != null)
            {
                if (stopWatchNormalInfoDto.ResetAddress == null)
                {
                    stopWatchNormalInfoDto.ResetAddress = new AddressInfoDto();
                }

                ResetAddress.Save(stopWatchNormalInfoDto.ResetAddress);
            }

            // The flag is written whether or not a result address exists, so a record can keep a
            // result address while the flag is off.
            stopWatchNormalInfoDto.IsResultAddress = IsResultAddress;

            if (ResultAddress != null)
            {
                if (stopWatchNormalInfoDto.ResultAddress == null)
                {
                    stopWatchNormalInfoDto.ResultAddress = new AddressInfoDto();
                }

                ResultAddress.Save(stopWatchNormalInfoDto.ResultAddress);
            }

            if (FontSetting != null)
            {
                if (stopWatchNormalInfoDto.FontSetting == null)
                {
                    stopWatchNormalInfoDto.FontSetting = new FontInfoDto();
                }

                FontSetting.Save(stopWatchNormalInfoDto.FontSetting);
            }
        }

        #endregion

    }

    #endregion
}
