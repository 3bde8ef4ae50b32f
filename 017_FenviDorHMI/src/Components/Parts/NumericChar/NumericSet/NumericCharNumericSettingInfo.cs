/*
 * Holds the numeric display settings of a numeric character part: data type, integer and decimal
 * digit counts, sign and zero flags, and two child objects for value limits and the operator. Load
 * copies a saved data object into the properties and builds both children through the dependency
 * resolver. After loading, CSLA business rules keep things consistent. Changing the data type
 * resets the digit counts, and changing either digit count recalculates the allowed range of both
 * limit values. InitNumericLimitDataType does the same range work on request, but keeps the
 * current limit constants and converts them to the current type instead of resetting them.
 */
using System;
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common.NumericLimit;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet
{
    public class NumericCharNumericSettingInfo : DataModelBase<NumericCharNumericSettingInfo, NumericCharNumericSettingData>, INumericCharNumericSet
    {
        /// <summary>
        /// Needed by Load to create the NumericLimitInfo and NumericOperatorInfo children, so the
        /// constructor rejects null.
        /// </summary>
        private readonly Torvoto.Infrastructure.IDependencyResolver _resolver;
        //Propertyies
        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);
        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> IntegerValueProperty = RegisterProperty<int>(c => c.IntegerValue);
        public int IntegerValue
        {
            get { return GetProperty(IntegerValueProperty); }
            set { SetProperty(IntegerValueProperty, value); }
        }

        public static readonly PropertyInfo<int> DecimalValueProperty = RegisterProperty<int>(c => c.DecimalValue);
        public int DecimalValue
        {
            get { return GetProperty(DecimalValueProperty); }
            set { SetProperty(DecimalValueProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsShowPlusProperty = RegisterProperty<bool>(c => c.IsShowPlus);
        public bool IsShowPlus
        {
            get { return GetProperty(IsShowPlusProperty); }
            set { SetProperty(IsShowPlusProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsLeadZeroProperty = RegisterProperty<bool>(c => c.IsLeadZero);
        public bool IsLeadZero
        {
            get { return GetProperty(IsLeadZeroProperty); }
            set { SetProperty(IsLeadZeroProperty, value); }
        }

        public static readonly PropertyInfo<NumericLimitInfo> NumericLimitProperty = RegisterProperty<NumericLimitInfo>(c => c.NumericLimit, RelationshipTypes.Child);
        public NumericLimitInfo NumericLimit
        {
            get { return GetProperty(NumericLimitProperty); }
            set { SetProperty(NumericLimitProperty, value); }
        }

        public static readonly PropertyInfo<NumericOperatorInfo> NumericOperatorProperty = RegisterProperty<NumericOperatorInfo>(c => c.NumericOperator, RelationshipTypes.Child);
        public NumericOperatorInfo NumericOperator
        {
            get { return GetProperty(NumericOperatorProperty); }
            set { SetProperty(NumericOperatorProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsShowZeroProperty = RegisterProperty<bool>(c => c.IsShowZero);
        public bool IsShowZero
        {
            get { return GetProperty(IsShowZeroProperty); }
            set { SetProperty(IsShowZeroProperty, value); }
        }
        /// <summary>
        /// These explicit interface members expose the CSLA child objects under their data
        /// interfaces, so callers that use INumericCharNumericSet get the same instances.
        /// </summary>
        INumericLimitData INumericCharNumericSet.NumericLimit => NumericLimit;
        INumericOperatorData INumericCharNumericSet.NumericOperator => NumericOperator;

        public NumericCharNumericSettingInfo([NotNull] Torvoto.Infrastructure.IDependencyResolver resolver) {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// Returns this instance so that it can be chained after a resolve call. A null data
        /// argument throws before any property changes.
        /// </summary>
        public NumericCharNumericSettingInfo Load(NumericCharNumericSettingData data, [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Property checks are bypassed, so the rules below don't fire while values are copied.
            // Without this, setting DataType would reset IntegerValue and DecimalValue to 4 and 0,
            // and the saved values would be lost.
            using (BypassPropertyChecks)
            {
                DataType = data.DataType;
                IntegerValue = data.IntegerValue;
                DecimalValue = data.DecimalValue;
                IsShowPlus = data.IsShowPlus;
                IsLeadZero = data.IsLeadZero;
                // This runs after DataType is assigned because the limit child is loaded with this
                // part's data type.
                NumericLimit = _resolver.Resolve<NumericLimitInfo>().Load(data.NumericLimit, deviceService, addressLabelService, DataType, DataTypeCase.NumericLimit);
                NumericOperator = _resolver.Resolve<NumericOperatorInfo>().Load(data.NumericOperator, deviceService, addressLabelService);
                IsShowZero = data.IsShowZero;
            }
            return this;
        }

        #region BusinessRules
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new DataTypeRule());
            BusinessRules.AddRule(new IntegerValueRule());
            BusinessRules.AddRule(new DecimalValueRule());
        }

        /// <summary>
        /// Runs when DataType changes. Because of CanRunInCheckRules = false, a full rule check
        /// doesn't run it again.
        /// </summary>
        private class DataTypeRule : PropertyRule
        {
            public DataTypeRule()
                : base(DataTypeProperty)
            {
                // Listing IntegerValue and DecimalValue as affected lets their own rules run after
                // this one, so the limit range is recalculated for the new type.
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = false;
                AffectedProperties.Add(IntegerValueProperty);
                AffectedProperties.Add(DecimalValueProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (NumericCharNumericSettingInfo) context.Target;
                //数据类型变更 小数位变更为0
                target.AddOutValueAndSyncData(context, IntegerValueProperty, 4);
                target.AddOutValueAndSyncData(context, DecimalValueProperty, 0);
            }
        }

        /// <summary>
        /// Runs when IntegerValue changes directly, or as an affected property after a DataType
        /// change, and recalculates the limit range.
        /// </summary>
        private class IntegerValueRule : PropertyRule
        {
            public IntegerValueRule()
                : base(IntegerValueProperty)
            {
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = false;
            }

            protected override void Execute(RuleContext context)
            {
                UpdateNumericLimit(context);
            }
        }

        /// <summary>
        /// Same as IntegerValueRule, but for changes to the number of decimal digits.
        /// </summary>
        private class DecimalValueRule : PropertyRule
        {
            public DecimalValueRule()
                : base(DecimalValueProperty)
            {
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = false;
            }

            protected override void Execute(RuleContext context)
            {
                UpdateNumericLimit(context);
            }
        }

        /// <summary>
        /// Shared by both digit rules. It takes the current integer digits, decimal digits and data
        /// type, and gets the representable min and max from DataTypeHelper.
        /// </summary>
        private static void UpdateNumericLimit(RuleContext context)
        {
            var target = (NumericCharNumericSettingInfo)context.Target;
            //更新下限值最大最小值
            object min, max;
            DataTypeHelper.GetMinMaxValue(out min, out max, target.IntegerValue, target.DecimalValue, target.DataType);
            //下限元数据的最上限是最大值，最小限是最小值
            target.NumericLimit.MaxLimit.Init(max, min, target.DataType, max, target.DecimalValue);
            target.NumericLimit.MinLimit.Init(max, min, target.DataType, min, target.DecimalValue);
        }
        /// <summary>
        /// Unlike UpdateNumericLimit, this keeps the user's limit constants. It reads them first,
        /// then changes the limits' type and range, then converts the saved constants to the
        /// current type.
        /// </summary>
        public  void InitNumericLimitDataType()
        {
          // The constants are read before DataType is changed so that the old values are still
          // available for conversion at the end.
          var minLimitValue= NumericLimit.MinLimit.Constant;
          var maxLimitValue = NumericLimit.MaxLimit.Constant;
            NumericLimit.MinLimit.DataType = DataType;
            NumericLimit.MaxLimit.DataType = DataType;
            // Only Float gets a fixed-point format. For example, DecimalValue 2 gives "F2", which
            // shows two decimal places. Other types keep the format string they already have.
            if (DataType == DataType.Float)
            {
                NumericLimit.MinLimit.FormatString = "F" + DecimalValue;
                NumericLimit.MaxLimit.FormatString = "F" + DecimalValue;
            }

            object min, max;
            // Both limits get the same range, just as in UpdateNumericLimit, so either limit can
            // be set anywhere within the values the type and digit counts allow.
            DataTypeHelper.GetMinMaxValue(out min, out max, IntegerValue, DecimalValue, DataType);
            NumericLimit.MaxLimit.Maximum = max;
            NumericLimit.MaxLimit.Minimum = min;
            NumericLimit.MinLimit.Maximum = max;
            NumericLimit.MinLimit.Minimum = min;
            NumericLimit.MinLimit.Constant = DataTypeHelper.ConvertDataType(minLimitValue, DataType);
            NumericLimit.MaxLimit.Constant = DataTypeHelper.ConvertDataType(maxLimitValue, DataType);
        }
        #endregion
    }
}
