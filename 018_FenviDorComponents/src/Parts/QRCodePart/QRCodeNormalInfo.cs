/*
 * Holds the settings for writing QR code or barcode text into HMI word addresses: a bit trigger
 * address, trigger mode, auto reset, character count, encoding flags and code type. An instance is
 * built either with defaults through CreateAsChild or from a QRCodeNormalInfoDto through
 * FetchAsChild, and Save writes it back into a DTO stamped as version 2. CSLA business rules
 * require a non-null trigger address and cap the character count by code type and encoding.
 * PropertyHasChanged keeps the Address word count in step with CharacterCount and UseUnicode.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Csla;
using ICSharpCode.Core;

using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Reference;


namespace FenviDor.Components.Parts.QRCodePart
{
    /// <summary>
    /// 二维码内容写入配置模块（二维码模块的二维码串写入和二维码写入的子模块）
    /// </summary>
    [Serializable]
    public class QRCodeNormalInfo : XmlModelBase<QRCodeNormalInfo>, IQRCodeNormalModel
    {
        #region QRCodeNormalInfo

        /// <summary>
        /// Registers a <see cref="AddressInfo"/> property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TriggerAddressProperty = RegisterProperty<AddressInfo>(c => c.TriggerAddress);
        /// <summary>
        /// 触发地址
        /// </summary>
        [NotNull]
        public AddressInfo TriggerAddress
        {
            get { return GetProperty(TriggerAddressProperty); }
            private set { SetProperty(TriggerAddressProperty, value); }
        }

        /// <summary>
        /// Registers a <see cref="TriggerMode"/> property.
        /// </summary>
        public static readonly PropertyInfo<TriggerMode> TriggerModeProperty = RegisterProperty<TriggerMode>(c => c.TriggerMode);
        /// <summary>
        /// 触发方式
        /// </summary>
        public TriggerMode TriggerMode
        {
            get { return GetProperty(TriggerModeProperty); }
            set { SetProperty(TriggerModeProperty, value); }
        }

        /// <summary>
        /// Registers a <see cref="IsAutoReset"/> property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsAutoResetProperty = RegisterProperty<bool>(c => c.IsAutoReset);
        /// <summary>
        /// 自动复位
        /// </summary>
        public bool IsAutoReset
        {
            get { return GetProperty(IsAutoResetProperty); }
            set { SetProperty(IsAutoResetProperty, value); }
        }

        /// <summary>
        /// Registers a <see cref="CharacterCount"/> property.
        /// </summary>
        public static readonly PropertyInfo<int> CharacterCountProperty = RegisterProperty<int>(c => c.CharacterCount);
        /// <summary>
        /// 字符长度
        /// </summary>
        public int CharacterCount
        {
            get { return GetProperty(CharacterCountProperty); }
            set { SetProperty(CharacterCountProperty, value); }
        }

        /// <summary>
        /// Registers a <see cref="UseUnicode"/> property.
        /// </summary>
        public static readonly PropertyInfo<bool> UseUnicodeProperty = RegisterProperty<bool>(c => c.UseUnicode);
        /// <summary>
        /// 使用Unicode字符
        /// </summary>
        public bool UseUnicode
        {
            get { return GetProperty(UseUnicodeProperty); }
            set { SetProperty(UseUnicodeProperty, value); }
        }

        /// <summary>
        /// Registers a <see cref="UseByteExchange"/> property.
        /// </summary>
        public static readonly PropertyInfo<bool> UseByteExchangeProperty = RegisterProperty<bool>(c => c.UseByteExchange);
        /// <summary>
        /// 使用字节交换
        /// </summary>
        public bool UseByteExchange
        {
            get { return GetProperty(UseByteExchangeProperty); }
            set { SetProperty(UseByteExchangeProperty, value); }
        }

        /// <summary>
        /// Registers a <see cref="UseGbByteExchanged"/> property.
        /// </summary>
        public static readonly PropertyInfo<bool> UseGbByteExchangedProperty = RegisterProperty<bool>(c => c.UseGbByteExchanged);
        /// <summary>
        /// GB编码使用字节交换
        /// </summary>
        public bool UseGbByteExchanged
        {
            get { return GetProperty(UseGbByteExchangedProperty); }
            set { SetProperty(UseGbByteExchangedProperty, value); }
        }

        /// <summary>
        /// Registers a <see cref="AddressInfo"/> property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressProperty = RegisterProperty<AddressInfo>(c => c.Address, RelationshipTypes.Child);
        /// <summary>
        /// HMI地址
        /// </summary>
        [NotNull]
        public AddressInfo Address
        {
            get { return GetProperty(AddressProperty); }
            // Registered as a child relationship, so edits inside the AddressInfo take part in
            // this object's change tracking.
            private set { SetProperty(AddressProperty, value); }
        }

        /// <summary>
        /// Registers a <see cref="CodeType"/> property.
        /// </summary>
        public static readonly PropertyInfo<CodeType> CodeTypeProperty = RegisterProperty<CodeType>(c => c.CodeType);
        /// <summary>
        /// 二维码类型
        /// </summary>
        public CodeType CodeType
        {
            get { return GetProperty(CodeTypeProperty); }
            set { SetProperty(CodeTypeProperty, value); }
        }

        /// <summary>
        /// Explicit interface members expose both AddressInfo objects to IQRCodeNormalModel users
        /// as IWritableAddress, without widening the private setters.
        /// </summary>
        IWritableAddress IQRCodeNormalModel.TriggerAddress
        {
            get { return TriggerAddress; }
        }

        IWritableAddress IQRCodeNormalModel.Address
        {
            get { return Address; }
        }

        /// <summary>
        /// 初始化引用关系
        /// </summary>
        /// <param name="referenceRelations"></param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Both addresses are recorded as Address references, so reference tracking covers the
            // trigger address as well as the data address.
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(TriggerAddressProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// 增加规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Dependency makes a change to CodeType or UseUnicode re-run the CharacterCount rules,
            // so a count that was valid under one setting is rechecked under the new one.
            BusinessRules.AddRule(new Dependency(CodeTypeProperty, CharacterCountProperty));
            BusinessRules.AddRule(new Dependency(UseUnicodeProperty, CharacterCountProperty));
            BusinessRules.AddRule(new Lambda(TriggerAddressProperty, context =>
            {
                var target = context.Target as QRCodeNormalInfo;
                // The error is attached to TriggerAddress whenever the AddressInfo reports IsNull;
                // OnChildChanged re-runs this rule when the address is edited in place.
                if (target != null && target.TriggerAddress.IsNull)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak.AddressNotNull}"));
                }
            }));
            BusinessRules.AddRule(new Lambda(CharacterCountProperty, context =>
            {
                var target = context.Target as QRCodeNormalInfo;
                if (target == null)
                {
                    return;
                }

                // Limits depend on code type and encoding. For a QR code, Unicode allows up to 512
                // characters and non-Unicode up to 1024. For a barcode, the limits are 29 and 58.
                // Any other CodeType gets no upper check here, and no lower bound is checked for
                // any type. Example: a QR code with 600 characters fails with UseUnicode on and
                // passes once it is turned off, because the Dependency rules re-run this check.
                if (target.CodeType == Hmi.Components.Parts.QRCodePart.CodeType.QRCode)
                {
                    if (target.UseUnicode && target.CharacterCount > 512)
                    {
                        context.AddErrorResult(QRCodeNormalChecker.GetUnicodeCountOutOfRangeMessage());
                    }
                    else if (!target.UseUnicode && target.CharacterCount > 1024)
                    {
                        context.AddErrorResult(QRCodeNormalChecker.GetASCIICountOutOfRangeMessage());
                    }
                }
                else if (target.CodeType == Hmi.Components.Parts.QRCodePart.CodeType.BarCode)
                {
                    if (target.UseUnicode && target.CharacterCount > 29)
                    {
                        context.AddErrorResult("Unicode字符条形码长度不能超过29");
                    }
                    else if (!target.UseUnicode && target.CharacterCount > 58)
                    {
                        context.AddErrorResult("非Unicode字符条形码长度不能超过58");
                    }
                }
            }));
            // The base rules are added after this type's own rules.
            base.AddBusinessRules();
        }

        /// <summary>
        /// 当触发地址发生变化时，重新检验触发地址的规则
        /// </summary>
        /// <param name="e">The <see cref="ChildChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Only property edits inside a child are handled here; events without a child object
            // or property-change arguments go straight to the base handler.
            if (e.ChildObject != null && e.PropertyChangedArgs != null)
            {
                if (e.ChildObject == TriggerAddress)
                {
                    // Rechecking and raising a change for TriggerAddressProperty surfaces the
                    // IsNull error and notifies bindings when a field of the trigger address
                    // changes. Edits inside Address skip this step.
                    BusinessRules.CheckRules(TriggerAddressProperty);
                    PropertyHasChanged(TriggerAddressProperty);
                }
            }

            base.OnChildChanged(e);
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // Runs after every property change, but only CharacterCount and UseUnicode resize
            // Address. With Unicode on, one character takes one word, so 29 characters give 29
            // words.
            if (property == CharacterCountProperty || property == UseUnicodeProperty)
            {
                if (UseUnicode)
                {
                    Address.SetWordCount(CharacterCount);
                }
                else
                {
                    // When UseUnicode is off, two characters share one word, so an odd count
                    // rounds up: 1024 characters give 512 words and 5 characters give 3 words.
                    // Changes to properties other than CharacterCount and UseUnicode leave
                    // Address's word count untouched.
                    Address.SetWordCount((CharacterCount + 1) / 2);
                }

                // Raising a change for AddressProperty reports the resized address. It re-enters
                // this override, but AddressProperty fails the condition, so the recursion stops
                // after one level.
                PropertyHasChanged(AddressProperty);
            }

            base.PropertyHasChanged(property);
        }

        [NotNull]
        public static QRCodeNormalInfo CreateAsChild()
        {
            // The CSLA data portal constructs the object and routes to Child_Create for the
            // defaults.
            return DataPortal.CreateChild<QRCodeNormalInfo>();
        }

        protected override void Child_Create()
        {
            // Values are assigned with property checks bypassed, so no rules run while the child
            // addresses are still being built.
            using (BypassPropertyChecks)
            {
                TriggerAddress = AddressInfo.CreateAsChild();
                TriggerAddress.AddressType = Hmi.Address.AddressType.Bit;

                // The defaults agree with each other: UseUnicode is left false, so 1024 characters
                // need (1024 + 1) / 2 = 512 words, which is the explicit word count given to
                // Address.
                CharacterCount = 1024;
                Address = AddressInfo.CreateAsChild();
                Address.AddressType = AddressType.Word;
                // Address is word-typed and its data type is hidden, since its size comes from the
                // character count rather than from a chosen data type.
                Address.DataTypeIsVisible = false;
                Address.SetWordCount(512);

                CodeType = Hmi.Components.Parts.QRCodePart.CodeType.QRCode;
            }
            base.Child_Create();
        }

        [NotNull]
        public static QRCodeNormalInfo FetchAsChild([NotNull] QRCodeNormalInfoDto qrCodeNormalInfoDto)
        {
            if (qrCodeNormalInfoDto == null)
            {
                throw new ArgumentNullException("qrCodeNormalInfoDto");
            }

           // The data portal passes the DTO on to Child_Fetch, which does the actual loading.
           return DataPortal.FetchChild<QRCodeNormalInfo>(qrCodeNormalInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch([NotNull] QRCodeNormalInfoDto qrCodeNormalInfoDto)
        {
            if (qrCodeNormalInfoDto == null)
            {
                throw new ArgumentNullException("qrCodeNormalInfoDto");
            }

            // DTOs older than version 1 carry no usable code type and are treated as QR codes.
            // This writes into the caller's DTO before any values are copied from it.
            if (qrCodeNormalInfoDto.Version < 1)
            {
                qrCodeNormalInfoDto.CodeType = CodeTypeDto.QRCode;
            }

            using (BypassPropertyChecks)
            {
                // Address's word count is taken as loaded from the DTO and is not recomputed from
                // CharacterCount in this block.
                Address = AddressInfo.FetchAsChild(qrCodeNormalInfoDto.Address);
                TriggerAddress = AddressInfo.FetchAsChild(qrCodeNormalInfoDto.TriggerAddress);
                TriggerMode = qrCodeNormalInfoDto.TriggerMode.FromDto();
                IsAutoReset = qrCodeNormalInfoDto.IsAutoReset;
                CharacterCount = qrCodeNormalInfoDto.CharacterCount;
                UseByteExchange = qrCodeNormalInfoDto.UseByteExchange;
                // UseUnicode is loaded after CharacterCount; neither step runs rules here, so an
                // out-of-range stored count is only reported once the rules next run.
                UseUnicode = qrCodeNormalInfoDto.UseUnicode;
                UseGbByteExchanged = qrCodeNormalInfoDto.UseGbByteExchanged;
                CodeType = qrCodeNormalInfoDto.CodeType.FromDto();
            }
        }

        public void Save([NotNull] QRCodeNormalInfoDto qrCodeNormalInfoDto)
        {
            if (qrCodeNormalInfoDto == null)
            {
                throw new ArgumentNullException("qrCodeNormalInfoDto");
            }

            // Missing nested DTOs are created before the addresses save into them, so a blank DTO
            // can be filled in place.
            if (qrCodeNormalInfoDto.Address == null)
            {
                qrCodeNormalInfoDto.Address = new AddressInfoDto();
            }

            Address.Save(qrCodeNormalInfoDto.Address);

            if (qrCodeNormalInfoDto.TriggerAddress == null)
            {
                qrCodeNormalInfoDto.TriggerAddress = new AddressInfoDto();
            }

            TriggerAddress.Save(qrCodeNormalInfoDto.TriggerAddress);

            qrCodeNormalInfoDto.TriggerMode = TriggerMode.ToDto();
            qrCodeNormalInfoDto.IsAutoReset = IsAutoReset;
            qrCodeNormalInfoDto.CharacterCount = CharacterCount;
            qrCodeNormalInfoDto.UseUnicode = UseUnicode;
            qrCodeNormalInfoDto.UseByteExchange = UseByteExchange;
            qrCodeNormalInfoDto.UseGbByteExchanged = UseGbByteExchanged;
            qrCodeNormalInfoDto.CodeType = CodeType.ToDto();
            // Every DTO written here is stamped as version 2, so reloading it never takes the
            // version-below-1 code type fallback in Child_Fetch.
            qrCodeNormalInfoDto.Version = 2;
        }

        #endregion QRCodeNormalInfo
    }
}
