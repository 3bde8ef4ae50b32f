/*
 * Holds an HMI project's payment and startup-reminder settings as a CSLA child object, loaded from
 * and saved to a PaymentDto. AddBusinessRules adds Dependency rules, so that toggling
 * IsEnablePayment, IsStartUpTips or IsSystemProtectTime re-checks the fields each one gates. It
 * also adds Lambda rules that treat those fields as required only while their switch is on.
 * CreateAsChild and FetchAsChild go through the DataPortal, which calls Child_Create to set
 * defaults or Child_Fetch to copy a Dto in, and Save copies the values back into a Dto the caller
 * supplies. Whenever ReminderInformation is assigned text longer than 64 bytes in
 * Encoding.Default, including during a load, it is cut to fit.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.HMIWizard;
using FenviDor.Payment;
using FenviDor.Models.HMI;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// Child business object with no data access of its own: callers hand in the PaymentDto for
    /// fetch and for save.
    /// </summary>
    public class PaymentConfigInfo : XmlModelBase<PaymentConfigInfo>
    {
        #region Model Properties

        /// <summary>
        /// Each static PropertyInfo registers a CSLA managed property. The instance property reads
        /// and writes through GetProperty and SetProperty, and SetProperty runs that property's
        /// rules and raises change notification unless BypassPropertyChecks is active.
        /// </summary>
        public static readonly PropertyInfo<bool> IsCheckPaymentProperty =
            RegisterProperty<bool>(c => c.IsCheckPayment);

        public bool IsCheckPayment
        {
            get { return GetProperty(IsCheckPaymentProperty); }
            set { SetProperty(IsCheckPaymentProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsEnablePaymentProperty =
           RegisterProperty<bool>(c => c.IsEnablePayment);

        public bool IsEnablePayment
        {
            get { return GetProperty(IsEnablePaymentProperty); }
            set { SetProperty(IsEnablePaymentProperty, value); }
        }

        public static readonly PropertyInfo<string> ManufacturerCodeProperty =
    RegisterProperty<string>(c => c.ManufacturerCode);

        public string ManufacturerCode
        {
            get { return GetProperty(ManufacturerCodeProperty); }
            set { SetProperty(ManufacturerCodeProperty, value); }
        }

        public static readonly PropertyInfo<string> ExpirationTimeProperty =
    RegisterProperty<string>(c => c.ExpirationTime);

        /// <summary>
        /// Kept as text: Child_Create writes it as yyyy-MM-dd, and its rule only checks that it is
        /// non-empty, so this class never parses it as a date.
        /// </summary>
        public string ExpirationTime
        {
            get { return GetProperty(ExpirationTimeProperty); }
            set { SetProperty(ExpirationTimeProperty, value); }
        }

        public static readonly PropertyInfo<string> ReminderInformationProperty =
    RegisterProperty<string>(c => c.ReminderInformation);

        public string ReminderInformation
        {
            get { return GetProperty(ReminderInformationProperty); }
            set
            {
                // The limit is on bytes in Encoding.Default, not on characters. With one byte per
                // character 64 characters fit; with two bytes per character only 32 do.
                if (value != null && System.Text.Encoding.Default.GetBytes(value).Length > 64)
                {
                    // Assigning through the property re-enters this setter. An empty string is
                    // under the limit, so that call takes the else branch and clears the stored
                    // value before the prefix is built.
                    this.ReminderInformation = string.Empty;
                    int length = 0;
                    string data = string.Empty;
                        // Builds the longest prefix that fits by encoding one character at a time
                        // and adding its bytes to a running total, appending the character only
                        // while the total stays at or below 64. The total never decreases, so once
                        // one character overflows, every later one is dropped too. Example: 63
                        // one-byte characters, then a two-byte character, then more text gives a
                        // total of 65 at the two-byte character, and the result is the first 63
                        // characters.
                        for (int i = 0; i < value.Length; i++)
                        {
                            char[] chArry = new char[1];
                            chArry[0] = value[i];
                            byte[] bufData = System.Text.Encoding.Default.GetBytes(chArry);
                            length += bufData.Length;
                            if (length <= 64)
                            {
                                data += chArry[0].ToString();
                            }
                        }
                      // Re-enters the setter with at most 64 bytes, so the else branch stores it.
                      this.ReminderInformation = data;
                   
                }
                else
                {
                    SetProperty(ReminderInformationProperty, value);
                }
 
            }
        }

        public static readonly PropertyInfo<bool> IsStartUpTipsProperty =
    RegisterProperty<bool>(c => c.IsStartUpTips);

        public bool IsStartUpTips
        {
            get { return GetProperty(IsStartUpTipsProperty); }
            set { SetProperty(IsStartUpTipsProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsSystemProtectTimeProperty =
    RegisterProperty<bool>(c => c.IsSystemProtectTime);

        public bool IsSystemProtectTime
        {
            get { return GetProperty(IsSystemProtectTimeProperty); }
            set { SetProperty(IsSystemProtectTimeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsAllowedClosedProperty =
    RegisterProperty<bool>(c => c.IsAllowedClosed);

        public bool IsAllowedClosed
        {
            get { return GetProperty(IsAllowedClosedProperty); }
            set { SetProperty(IsAllowedClosedProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsStartUpNoticeProperty =
    RegisterProperty<bool>(c => c.IsStartUpNotice);

        public bool IsStartUpNotice
        {
            get { return GetProperty(IsStartUpNoticeProperty); }
            set { SetProperty(IsStartUpNoticeProperty, value); }
        }

        public static readonly PropertyInfo<string> BeforeDayProperty =
    RegisterProperty<string>(c => c.BeforeDay);

        public string BeforeDay
        {
            get { return GetProperty(BeforeDayProperty); }
            set { SetProperty(BeforeDayProperty, value); }
        }

        public static readonly PropertyInfo<string> WindowIntervalTimeProperty =
    RegisterProperty<string>(c => c.WindowIntervalTime);

        public string WindowIntervalTime
        {
            get { return GetProperty(WindowIntervalTimeProperty); }
            set { SetProperty(WindowIntervalTimeProperty, value); }
        }

        public static readonly PropertyInfo<string> ModifyTimeSpanProperty =
    RegisterProperty<string>(c => c.ModifyTimeSpan);

        public string ModifyTimeSpan
        {
            get { return GetProperty(ModifyTimeSpanProperty); }
            set { SetProperty(ModifyTimeSpanProperty, value); }
        }

        public static readonly PropertyInfo<int?> TipsDaysProperty =
    RegisterProperty<int?>(c => c.TipsDays);
        public int? TipsDays
        {
            get { return GetProperty(TipsDaysProperty); }
            set
            {
                // A null assignment is ignored and keeps the previous value, so a Dto with null
                // here leaves the field untouched during Child_Fetch. TipsInterval and ModifySpan
                // behave the same way.
                if (value != null)
                    SetProperty(TipsDaysProperty, value);
            }
        }

        public static readonly PropertyInfo<int?> TipsIntervalProperty =
    RegisterProperty<int?>(c => c.TipsInterval);
        public int? TipsInterval
        {
            get { return GetProperty(TipsIntervalProperty); }
            set
            {
                if (value != null)
                    SetProperty(TipsIntervalProperty, value);
            }
        }

        public static readonly PropertyInfo<int?> ModifySpanProperty =
    RegisterProperty<int?>(c => c.ModifySpan);

        public int? ModifySpan
        {
            get { return GetProperty(ModifySpanProperty); }
            set
            {
                if (value != null)
                    SetProperty(ModifySpanProperty, value);
            }
        }

        public static readonly PropertyInfo<AddressInfo> NoticeRegisterAddressProperty =
    RegisterProperty<AddressInfo>(c => c.NoticeRegisterAddress);

        public AddressInfo NoticeRegisterAddress
        {
            get { return GetProperty(NoticeRegisterAddressProperty); }
            set { SetProperty(NoticeRegisterAddressProperty, value); }
        }
        #endregion


        #region Serialization Notification

        /// <summary>
        /// Public pass-through to the base method of the same name for the given property.
        /// </summary>
        public void CheckRulesAndNotifyChanged(IPropertyInfo propertyInfo)
        {
            base.CheckRulesAndNotifyChanged(propertyInfo);
        }

        #endregion

        #region Custom Properties and Methods

        /// <summary>
        /// Runs every registered rule against the current values. This is the way to validate after
        /// values were set under BypassPropertyChecks, because no rules ran during those
        /// assignments.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Runs one property's rules. Through the Dependency rules below, checking
        /// IsEnablePaymentProperty also re-evaluates ManufacturerCode and ExpirationTime.
        /// </summary>
        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        #endregion


        #region Validation Rules

        /// <summary>
        /// Add the validation rules for this object.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Keeps any rules the base class registers alongside this class's own.
            base.AddBusinessRules();

            #region 启用缴费功能依赖属性

            // Dependency(primary, dependent) makes a change to IsEnablePayment re-run the rules of
            // ManufacturerCode and ExpirationTime. Their required-field errors therefore appear
            // and disappear as payment is switched on and off, without those fields being edited.
            BusinessRules.AddRule(new Dependency(IsEnablePaymentProperty, ManufacturerCodeProperty));
            BusinessRules.AddRule(new Dependency(IsEnablePaymentProperty, ExpirationTimeProperty));
            #endregion

            AddManufacturerCodeRule();
            AddExpirationTimeRule();

            #region 设备时间保护依赖属性
            // ModifyTimeSpan is re-checked whenever IsSystemProtectTime changes.
            BusinessRules.AddRule(new Dependency(IsSystemProtectTimeProperty, ModifyTimeSpanProperty));
            #endregion

            #region 启动提示依赖属性
            // BeforeDay and WindowIntervalTime are re-checked whenever IsStartUpTips changes.
            BusinessRules.AddRule(new Dependency(IsStartUpTipsProperty, BeforeDayProperty));
            BusinessRules.AddRule(new Dependency(IsStartUpTipsProperty, WindowIntervalTimeProperty));
            #endregion

            AddBeforeDayRule();
            AddWindowIntervalTimeRule();
            AddModifyTimeSpanRule();

            #region 启用缴费功能规则校验
            // While IsStartUpNotice is on, the address must exist and have a non-empty RegName; a
            // null address and an empty RegName give the same error. The rule belongs to
            // NoticeRegisterAddress, so it runs when that property is set or checked.
            var regNameRule = new Lambda(NoticeRegisterAddressProperty, t =>
            {
                var paymentInfo = t.Target as PaymentConfigInfo;
                if (paymentInfo.IsStartUpNotice)
                {
                    if (paymentInfo.NoticeRegisterAddress == null || string.IsNullOrEmpty(paymentInfo.NoticeRegisterAddress.RegName))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI_NumberInfo_ADDRESS_IS_NOT_EMPTY}"));
                    }
                }
            });
            BusinessRules.AddRule(regNameRule);
            #endregion

        }

        /// <summary>
        /// ManufacturerCode is required only while IsEnablePayment is true. With IsEnablePayment
        /// true and the code null or empty, the rule adds an error whose text is resolved from a
        /// resource key by StringParser.Parse; with IsEnablePayment false, any value passes.
        /// </summary>
        private void AddManufacturerCodeRule()
        {
            var paymentinfo = new Lambda(ManufacturerCodeProperty, t =>
            {
               var paymentinfo =t.Target as PaymentConfigInfo;
               if (paymentinfo != null)
               {
                   if (paymentinfo.IsEnablePayment)
                   {
                       if (string.IsNullOrEmpty(paymentinfo.ManufacturerCode))
                       {
                           t.AddErrorResult(StringParser.Parse("${res:Torvoto.Payment.Error.ManufacturerCode}"));
                       }
                   }
               }
                
            });
            BusinessRules.AddRule(paymentinfo);
        }

        /// <summary>
        /// Same shape as the manufacturer code rule: ExpirationTime must be non-empty while
        /// IsEnablePayment is true.
        /// </summary>
        private void AddExpirationTimeRule()
        {
            var paymentinfo = new Lambda(ExpirationTimeProperty, t =>
            {
                var paymentinfo = t.Target as PaymentConfigInfo;
                if (paymentinfo != null)
                {
                    if (paymentinfo.IsEnablePayment)
                    {
                        if (string.IsNullOrEmpty(paymentinfo.ExpirationTime))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:Torvoto.Payment.Error.ExpirationTime}"));
                        }
                    }
                }

            });
            BusinessRules.AddRule(paymentinfo);
        }

        private void AddReminderInformationRule()
        {
            var paymentinfo = new Lambda(ReminderInformationProperty, t =>
            {
                var paymentinfo = t.Target as PaymentConfigInfo;
                if (paymentinfo != null)
                {
                    if (paymentinfo.IsEnablePayment)
                    {
                        if (string.IsNullOrEmpty(paymentinfo.ReminderInformation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:Torvoto.Payment.Error.ReminderInformation}"));
                        }
                        else 
                        {
                            if (paymentinfo.ReminderInformation.Length > 128)
                            {
                                t.AddErrorResult("最多输入128个字符，请重新输入！");
                            }
                        }
                    }
                }

            });
            BusinessRules.AddRule(paymentinfo);
        }

        /// <summary>
        /// BeforeDay is required while IsStartUpTips is true. Because it is a string, any non-empty
        /// text passes, including text that is not a number.
        /// </summary>
        private void AddBeforeDayRule()
        {
            var paymentinfo = new Lambda(BeforeDayProperty, t =>
            {
                var paymentinfo = t.Target as PaymentConfigInfo;
                if (paymentinfo != null)
                {

                    if (paymentinfo.IsStartUpTips && string.IsNullOrEmpty(paymentinfo.BeforeDay))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:Torvoto.Payment.Error.BeforeDayTime}"));
                    }

                }

            });
            BusinessRules.AddRule(paymentinfo);
        }

        /// <summary>
        /// WindowIntervalTime is required under the same condition, IsStartUpTips being true.
        /// </summary>
        private void AddWindowIntervalTimeRule()
        {
            var paymentinfo = new Lambda(WindowIntervalTimeProperty, t =>
            {
                var paymentinfo = t.Target as PaymentConfigInfo;
                if (paymentinfo != null)
                {
                    if (paymentinfo.IsStartUpTips && string.IsNullOrEmpty(paymentinfo.WindowIntervalTime))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:Torvoto.Payment.Error.IntervalTime}"));
                    }
                }

            });
            BusinessRules.AddRule(paymentinfo);
        }

        /// <summary>
        /// ModifyTimeSpan is required while IsSystemProtectTime is true.
        /// </summary>
        private void AddModifyTimeSpanRule()
        {
            var paymentinfo = new Lambda(ModifyTimeSpanProperty, t =>
            {
                var paymentinfo = t.Target as PaymentConfigInfo;
                if (paymentinfo != null)
                {
                    if (paymentinfo.IsSystemProtectTime && string.IsNullOrEmpty(paymentinfo.ModifyTimeSpan))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:Torvoto.Payment.Error.ModifyTimeSpan}"));
                    }
                }

            });
            BusinessRules.AddRule(paymentinfo);
        }

        
        #endregion

        #region Change Notification

        /// <summary>See <see cref="BusinessBase{T}.OnPropertyChanging"/> for more information.</summary>
        /// <param name="propertyName">The name of the property about to be changed.</param>
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }

        /// <summary>See <see cref="Csla.Core.ObjectBase.OnPropertyChanged"></see> for more information.</summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method for creating a new PaymentConfigInfo Object.
        /// </summary>
        /// <returns>A reference to the created object.</returns>
        public static PaymentConfigInfo CreateAsChild()
        {
            // The DataPortal constructs the object and calls the private Child_Create below
            // through reflection, which is why that method has no direct callers.
            return DataPortal.CreateChild<PaymentConfigInfo>();
        }

        /// <summary>
        /// Initializes a new PaymentConfigInfo Object with default values.
        /// </summary>
        [UsedImplicitly, Obfuscation]
        private void Child_Create()
        {
            // BypassPropertyChecks suppresses rule checks and change notification, so the
            // required-field rules do not fire on each default assignment.
            using (BypassPropertyChecks)
            {

                // Payment checking defaults to off only for the runtime named c200s, compared
                // case-insensitively: C200S and c200s both give false, and any other runtime name
                // gives true.
                if (AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").HMIConfig.Runtime.Equals("c200s", StringComparison.OrdinalIgnoreCase))
                { 
                    IsCheckPayment = false;
                }
                else 
                {
                    IsCheckPayment = true;
                }
                IsEnablePayment = false;
                ManufacturerCode = "";
                // Defaults to the current local date as yyyy-MM-dd, so a new object starts with a
                // non-empty ExpirationTime.
                ExpirationTime = DateTime.Now.ToString("yyyy-MM-dd");
                ReminderInformation = "";
                IsStartUpTips = false;
                IsSystemProtectTime = false;
                IsAllowedClosed = false;
                IsStartUpNotice = false;
                // These strings and the int? fields TipsDays, TipsInterval and ModifySpan are set
                // independently; nothing in this class converts between them.
                BeforeDay = "3";
                WindowIntervalTime = "5";
                ModifyTimeSpan = "1";
                TipsDays = 3;
                TipsInterval = 5;
                ModifySpan = 3;
                // A new child address is created and fixed as a Word address of Byte data type,
                // with its data type selector hidden.
                NoticeRegisterAddress = AddressInfo.CreateAsChild();
                NoticeRegisterAddress.AddressType = AddressType.Word;
                NoticeRegisterAddress.DataType = Hmi.DataType.Byte;
                NoticeRegisterAddress.DataTypeIsVisible = false;
            }
            // Called after the bypass block ends, so the base implementation sees the finished
            // defaults.
            base.Child_Create();
        }

        /// <summary>
        /// Factory method for retrieving an existing PaymentConfigInfo Object.
        /// </summary>
        /// <param name="paymentInfoDto">Object which stores the data to be loaded.</param>
        public static PaymentConfigInfo FetchAsChild(PaymentDto paymentInfoDto)
        {
            // The DataPortal calls Child_Fetch with the same Dto.
            return DataPortal.FetchChild<PaymentConfigInfo>(paymentInfoDto);
        }

        /// <summary>
        /// Loads an existing PaymentConfigInfo Object from its Dto.
        /// </summary>
        /// <param name="paymentInfoDto">Object which stores the data to be loaded.</param>
        /// <exception cref="System.ArgumentNullException">when <paramref name="paymentInfoDto"/> is null.</exception>
        [UsedImplicitly, Obfuscation]
        private void Child_Fetch(PaymentDto paymentInfoDto)
        {
            if (paymentInfoDto == null)
            {
                throw new ArgumentNullException("paymentInfoDto");
            }

            // These assignments still go through the property setters. A ReminderInformation
            // longer than 64 bytes in the Dto is therefore cut on load, and null TipsDays,
            // TipsInterval or ModifySpan values are skipped.
            using (BypassPropertyChecks)
            {
                IsCheckPayment = paymentInfoDto.IsCheckPayment;
                IsEnablePayment = paymentInfoDto.IsEnablePayment;
                ManufacturerCode =paymentInfoDto.ManufacturerCode;
                ExpirationTime = paymentInfoDto.ExpirationTime;
                ReminderInformation = paymentInfoDto.ReminderInformation;
                IsStartUpTips = paymentInfoDto.IsStartUpTips;
                IsSystemProtectTime = paymentInfoDto.IsSystemProtectTime;
                IsAllowedClosed = paymentInfoDto.IsAllowedClosed;
                IsStartUpNotice =paymentInfoDto.IsStartUpNotice;
                BeforeDay = paymentInfoDto.BeforeDay;
                WindowIntervalTime = paymentInfoDto.WindowIntervalTime;
                ModifyTimeSpan =paymentInfoDto.ModifyTimeSpan;
                TipsDays =paymentInfoDto.TipsDays;
                TipsInterval =paymentInfoDto.TipsInterval;
                ModifySpan = paymentInfoDto.ModifySpan;
                // Without an address in the Dto, NoticeRegisterAddress is not assigned here and
                // keeps the property's unset value, rather than getting a default address.
                if (paymentInfoDto.NoticeRegisterAddress != null)
                {
                    NoticeRegisterAddress = AddressInfo.FetchAsChild(paymentInfoDto.NoticeRegisterAddress);
                }
            }
        }

        /// <summary>
        /// Save current object to Dto.
        /// </summary>
        /// <param name="paymentInfoDto">Object which stores the data to be saved.</param>
        public void Save(PaymentDto paymentInfoDto)
        {
            // paymentInfoDto must not be null, or the first assignment throws
            // NullReferenceException. Scalar values are copied across as they are.
            paymentInfoDto.IsCheckPayment = IsCheckPayment;
            paymentInfoDto.IsEnablePayment = IsEnablePayment;
            paymentInfoDto.ManufacturerCode = ManufacturerCode;
            paymentInfoDto.ExpirationTime = ExpirationTime;
            paymentInfoDto.ReminderInformation = ReminderInformation;
            paymentInfoDto.IsStartUpTips = IsStartUpTips;
            paymentInfoDto.IsSystemProtectTime = IsSystemProtectTime;
            paymentInfoDto.IsAllowedClosed = IsAllowedClosed;
            paymentInfoDto.IsStartUpNotice = IsStartUpNotice;
            paymentInfoDto.BeforeDay = BeforeDay;
            paymentInfoDto.WindowIntervalTime = WindowIntervalTime;
            paymentInfoDto.ModifyTimeSpan = ModifyTimeSpan;
            paymentInfoDto.TipsDays = TipsDays;
            paymentInfoDto.TipsInterval = TipsInterval;
            paymentInfoDto.ModifySpan = ModifySpan;
            // The Dto always ends up with an address object, which is filled only when
            // NoticeRegisterAddress is set.
            if (paymentInfoDto.NoticeRegisterAddress == null)
                paymentInfoDto.NoticeRegisterAddress = new AddressInfoDto();
            if (NoticeRegisterAddress != null)
            {
                NoticeRegisterAddress.Save(paymentInfoDto.NoticeRegisterAddress);
            }
        }

        #endregion
    }
}
