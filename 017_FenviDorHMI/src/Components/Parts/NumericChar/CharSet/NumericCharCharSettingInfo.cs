/*
 * Holds the character settings of a numeric/character part as a CSLA business object: total rows,
 * shown rows, a character count, and browse-mode and encoding child objects. Load copies a data
 * object into these properties inside BypassPropertyChecks, so no rules run and no change events
 * fire while loading. CheckRules must be called afterwards to validate the loaded values. Two
 * lambda rules keep TotalRowCount at least ShowRowCount and keep TotalRowCount times CharCount at
 * most 2048. Dependency rules rerun each check when the other side of it changes.
 */
using System;
using System.Text;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.BrowserMode;
using FenviDor.Hmi.Components.Common.Encoding;
using FenviDor.Hmi.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Model;
using ICSharpCode.Core;
using EncodingInfo = FenviDor.Hmi.Components.Common.Encoding.EncodingInfo;

namespace FenviDor.Hmi.Components.Parts.NumericChar.CharSet
{
    /// <summary>
    /// 文本设置属性。
    /// </summary>
    public class NumericCharCharSettingInfo : DataModelBase<NumericCharCharSettingInfo, NumericCharCharSettingData>, INumericCharCharSetting
    {

        #region 自定义字段

        /// <summary>
        /// 解析器，HMIWIZARD程序集中。
        /// </summary>
        private readonly IDependencyResolver _resolver;

     
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        #endregion

        #region Property



        public static readonly PropertyInfo<int> TotalRowCountProperty = RegisterProperty<int>(c => c.TotalRowCount);
        public int TotalRowCount
        {
            get { return GetProperty(TotalRowCountProperty); }
            set { SetProperty(TotalRowCountProperty, value); }
        }

        public static readonly PropertyInfo<int> ShowRowCountProperty = RegisterProperty<int>(c => c.ShowRowCount);
        public int ShowRowCount
        {
            get { return GetProperty(ShowRowCountProperty); }
            set { SetProperty(ShowRowCountProperty, value); }
        }

        public static readonly PropertyInfo<int> CharCountProperty = RegisterProperty<int>(c => c.CharCount);
        public int CharCount
        {
            get { return GetProperty(CharCountProperty); }
            set { SetProperty(CharCountProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA includes the encoding object's validity and
        /// dirty state in this object's own state; BrowseMode below works the same way.
        /// </summary>
        public static readonly PropertyInfo<EncodingInfo> EncodingProperty =
            RegisterProperty<EncodingInfo>(c => c.Encoding, RelationshipTypes.Child);
        public EncodingInfo Encoding
        {
            get { return GetProperty(EncodingProperty); }
            set { SetProperty(EncodingProperty, value); }
        }

        public static readonly PropertyInfo<BrowseModeInfo> BrowseModeProperty =
            RegisterProperty<BrowseModeInfo>(c => c.BrowseMode, RelationshipTypes.Child);
        public BrowseModeInfo BrowseMode
        {
            get
            {
                return GetProperty(BrowseModeProperty);
            }
            
            set
            {
                SetProperty(BrowseModeProperty, value);
            }
        }

        /// <summary>
        /// Explicit interface member that hands out the same EncodingInfo instance, typed only as
        /// IEncoding, to code that works through INumericCharCharSetting.
        /// </summary>
        IEncoding INumericCharCharSetting.Encoding => Encoding;

        #endregion


        #region Ctor

        public NumericCharCharSettingInfo([NotNull] IDependencyResolver resolver)
        {
            // A null resolver fails here at construction, not later inside Load when the child
            // objects are resolved.
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        public NumericCharCharSettingInfo Load([NotNull] NumericCharCharSettingData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            // Data is assigned before any property is copied, and a null argument throws before
            // any property has been touched.
            Data = data ?? throw new ArgumentNullException(nameof(data));
            using (BypassPropertyChecks)
            {
                
                TotalRowCount = data.TotalRowCount;
                ShowRowCount = data.ShowRowCount;
                CharCount = data.CharCount;
                // Only the browse-mode child receives the device and address-label services; the
                // encoding child is loaded from its data alone.
                BrowseMode = _resolver.Resolve<BrowseModeInfo>().Load(data.BrowseMode, deviceService, addressLabelService);
                Encoding = _resolver.Resolve<EncodingInfo>().Load(data.Encoding);
            }

            return this;
        }

        /// <summary>
        /// Because Load bypasses rule checking, this raises a change for TotalRowCount and
        /// CharCount so that CSLA runs their rules and dependents against the loaded values.
        /// </summary>
        public void CheckRules()
        {
            PropertyHasChanged(TotalRowCountProperty);
            PropertyHasChanged(CharCountProperty);
        }

        #region Overrides of BusinessObject

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // When ShowRowCount changes, TotalRowCount's rule runs again, so lowering or raising
            // the shown rows re-checks the comparison without editing the total.
            BusinessRules.AddRule(new Dependency(ShowRowCountProperty, TotalRowCountProperty));
            AddTotalRowCountRule();
            // When TotalRowCount changes, CharCount's product rule runs again, because the product
            // depends on both values.
            BusinessRules.AddRule(new Dependency(TotalRowCountProperty, CharCountProperty));
            AddRowCountRule();
        }

        #endregion

        #region 验证规则

        #region 总行数的验证规则

        /// <summary>
        /// 添加总行数的验证规则。
        /// </summary>
        private void AddTotalRowCountRule()
        {
            var totalRowCountRule = new Lambda(TotalRowCountProperty, t =>
            {
                var charData = (NumericCharCharSettingInfo)t.Target;
                // Example: TotalRowCount 3 with ShowRowCount 5 gives an error on TotalRowCount;
                // equal values pass.
                if (charData.TotalRowCount < charData.ShowRowCount)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCharSet.TotalThanShow}"));
                   
                }
               
            });
           BusinessRules.AddRule(totalRowCountRule);
        }
        #endregion

        #region 字符的验证规则

        /// <summary>
        /// 添加字符总数的验证规则。
        /// </summary>
        private void AddRowCountRule()
        {
            var totleCharCountRule = new Lambda(CharCountProperty, t =>
            {
                var charData = (NumericCharCharSettingInfo)t.Target;
                // Example: 8 rows × 256 = 2048 passes because the test is strictly greater; 10
                // rows × 205 = 2050 gives an error on CharCount.
                if (charData.TotalRowCount * charData.CharCount > 2048)
                {
                    t.AddErrorResult(
                        StringParser.Parse("${res:HMI_NumericChar_CharCount}"));
                }
            });
            BusinessRules.AddRule(totleCharCountRule);
        }
        #endregion
        #endregion

    }
}
