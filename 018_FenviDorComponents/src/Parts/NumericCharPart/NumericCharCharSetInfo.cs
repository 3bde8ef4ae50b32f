/*
 * Holds the character-set settings of a numeric-character part as a CSLA child business object: an
 * enabled flag, a total row count, a shown row count and a character count. Instances come from
 * the DataPortal factories, either with defaults through Child_Create or copied from a DTO through
 * Child_Fetch. Save writes the four values back into a DTO the caller supplies. Validation rules
 * link the three counts, so editing any one of them re-checks the others.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 展示字符类型
    /// </summary>
    [Serializable]
    public class NumericCharCharSetInfo
        : XmlModelBase<NumericCharCharSetInfo>
    {
        /// <summary>
        /// 是否启用
        /// </summary>
        public static readonly PropertyInfo<bool> IsEnabledProperty = RegisterProperty<bool>(c => c.IsEnabled);
        /// <summary>
        /// 是否启用
        /// </summary> 
        public bool IsEnabled
        {
            get { return GetProperty(IsEnabledProperty); }
            set { SetProperty(IsEnabledProperty, value); }
        }
        /// <summary>
        /// 总行数
        /// </summary>
        public static readonly PropertyInfo<int> TotalRowCountProperty = RegisterProperty<int>(c => c.TotalRowCount);
        /// <summary>
        /// 总行数
        /// </summary>
        public int TotalRowCount
        {
            get { return GetProperty(TotalRowCountProperty); }
            set { SetProperty(TotalRowCountProperty, value); }
        }
        /// <summary>
        /// 显示行数
        /// </summary>
        public static readonly PropertyInfo<int> ShowRowCountProperty = RegisterProperty<int>(c => c.ShowRowCount);
        /// <summary>
        /// 显示行数
        /// </summary>
        public int ShowRowCount
        {
            get { return GetProperty(ShowRowCountProperty); }
            set { SetProperty(ShowRowCountProperty, value); }
        }
        /// <summary>
        /// 显示字符数
        /// </summary>
        public static readonly PropertyInfo<int> CharCountProperty = RegisterProperty<int>(c => c.CharCount);
        /// <summary>
        /// 显示字符数
        /// </summary>
        public int CharCount
        {
            get { return GetProperty(CharCountProperty); }
            set { SetProperty(CharCountProperty, value); }
        }
        /// <summary>
        /// Private so that callers go through CreateAsChild or FetchAsChild, which let the
        /// DataPortal build the instance and run the matching Child_ method.
        /// </summary>
        private NumericCharCharSetInfo()
        {
        }

        /// <summary>
        /// 创建实例方法
        /// </summary>
        public static NumericCharCharSetInfo CreateAsChild()
        {
            return DataPortal.CreateChild<NumericCharCharSetInfo>();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // A change to TotalRowCount reruns the rules of ShowRowCount and CharCount. CharCount
            // has no lambda of its own, so its limit is checked only inside the TotalRowCount
            // rule.
            BusinessRules.AddRule(new Dependency(TotalRowCountProperty, ShowRowCountProperty, CharCountProperty));
            AddTotalRowCountRule();
            // These reverse dependencies make a change to ShowRowCount or CharCount rerun the
            // TotalRowCount rule, so the row comparison and the product limit are re-evaluated
            // whichever count is edited.
            BusinessRules.AddRule(new Dependency(ShowRowCountProperty, TotalRowCountProperty));
            BusinessRules.AddRule(new Dependency(CharCountProperty, TotalRowCountProperty));
            AddShowRowCountRule();
        }
        private void AddShowRowCountRule()
        {
            // Attaches the same row comparison to ShowRowCount. For example, TotalRowCount 3 with
            // ShowRowCount 5 marks both properties broken with the same message, while equal
            // counts pass.
            Lambda showlambda = new Lambda(ShowRowCountProperty, t =>
                                                                   {
                                                                       var c = ((NumericCharCharSetInfo)t.Target);
                                                                       if (c.TotalRowCount < c.ShowRowCount)
                                                                       {
                                                                           t.AddErrorResult(
                                                                               StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCharSet.TotalThanShow}"));
                                                                       }
                                                                   });
            BusinessRules.AddRule(showlambda);
        }
        private void AddTotalRowCountRule()
        {
            Lambda showlambda = new Lambda(TotalRowCountProperty, t =>
            {
                var c = ((NumericCharCharSetInfo)t.Target);
                if (c.TotalRowCount < c.ShowRowCount)
                {
                    t.AddErrorResult(
                        StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCharSet.TotalThanShow}"));
                }
                // Limits rows times characters: TotalRowCount 16 with CharCount 128 gives 2048 and
                // passes, but CharCount 129 gives 2064 and fails. Both errors can be reported
                // together, and this one lands on TotalRowCount even when CharCount was the value
                // edited.
                if (c.TotalRowCount * c.CharCount > 2048)
                {
                    t.AddErrorResult(
                        StringParser.Parse("${res:HMI_NumericChar_CharCount}"));
                }
            });
            BusinessRules.AddRule(showlambda);
        }
        /// <summary>
        /// The defaults 1, 1 and 2 satisfy both rules, since 1 is not below 1 and 1 × 2 is far
        /// under the limit. IsEnabled keeps its bool default of false. The values are set inside
        /// BypassPropertyChecks, so these assignments skip per-property rule checks.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                TotalRowCount = 1;
                ShowRowCount = 1;
                CharCount = 2;
            }
            base.Child_Create();
        }

        /// <summary>
        /// 展示字符类型
        /// </summary>
        public static NumericCharCharSetInfo FetchAsChild(NumericCharCharSetInfoDto numericCharCharSetInfoDto)
        {
            return DataPortal.FetchChild<NumericCharCharSetInfo>(numericCharCharSetInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(NumericCharCharSetInfoDto numericCharCharSetInfoDto)
        {
            if (numericCharCharSetInfoDto == null)
                throw new ArgumentNullException("numericCharCharSetInfoDto");
            // Values are copied as stored with property checks bypassed, so these assignments do
            // not themselves run the count rules.
            using (BypassPropertyChecks)
            {
                IsEnabled = numericCharCharSetInfoDto.IsEnabled;
                TotalRowCount = numericCharCharSetInfoDto.TotalRowCount;
                ShowRowCount = numericCharCharSetInfoDto.ShowRowCount;
                CharCount = numericCharCharSetInfoDto.CharCount;
            }
        }

        /// <summary>
        /// Copies the current values into an existing DTO instead of returning a new one, and it
        /// reads the properties regardless of any broken rules. A null DTO throws
        /// ArgumentNullException.
        /// </summary>
        public void Save(NumericCharCharSetInfoDto numericCharCharSetInfoDto)
        {
            if (numericCharCharSetInfoDto == null)
                throw new ArgumentNullException("numericCharCharSetInfoDto");
            numericCharCharSetInfoDto.IsEnabled = IsEnabled;
            numericCharCharSetInfoDto.TotalRowCount = TotalRowCount;
            numericCharCharSetInfoDto.ShowRowCount = ShowRowCount;
            numericCharCharSetInfoDto.CharCount = CharCount;
        }
    }
}
