/*
 * Business object for one bit condition, loaded from BitConditionData: the bit offset and whether
 * its logic is negated. The caller supplies the register's DataType separately. DataType is kept
 * out of data syncing and serves only to validate that BitOffset fits within the bits of that
 * type. A Dependency rule reruns the offset check whenever DataType changes.
 */
using System;
using System.Linq.Expressions;

using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Model;

using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    [Serializable]
    public class BitConditionInfo : DataModelBase<BitConditionInfo, BitConditionData>
    {
        public static readonly PropertyInfo<int> BitOffsetProperty = RegisterProperty<int>(c => c.BitOffset);
        public int BitOffset
        {
            get { return GetProperty(BitOffsetProperty); }
            set { SetProperty(BitOffsetProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsNegativeLogicProperty = RegisterProperty<bool>(c => c.IsNegativeLogic);
        public bool IsNegativeLogic
        {
            get { return GetProperty(IsNegativeLogicProperty); }
            set { SetProperty(IsNegativeLogicProperty, value); }
        }

        /// <summary>
        /// Set from Load's argument rather than from the data object.
        /// </summary>
        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);
        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        private readonly IStringParser _stringParser;

        // life cycle

        public BitConditionInfo([NotNull] IStringParser stringParser)
        {
            if (stringParser == null) throw new ArgumentNullException(nameof(stringParser));
            _stringParser = stringParser;
        }

        [NotNull]
        public BitConditionInfo Load([NotNull] BitConditionData data, DataType dataType)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));

            Data = data;

            // Values are assigned without running rules; the CheckRules call that follows
            // validates them all at once.
            using (BypassPropertyChecks)
            {
                BitOffset = data.BitOffset;
                IsNegativeLogic = data.IsNegativeLogic;
                DataType = dataType;
            }

            BusinessRules.CheckRules();

            return this;
        }

        protected override bool IsPropertyNeedSync(IPropertyInfo property)
        {
            // Keeps DataType out of the syncing that the base class performs for the other
            // properties.
            if (property == DataTypeProperty) return false;

            return base.IsPropertyNeedSync(property);
        }
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            BusinessRules.AddRule(new BitOffsetValidateRule());
            // Changing DataType reruns the BitOffset rules, so an offset that no longer fits the
            // new type gets flagged.
            BusinessRules.AddRule(new Dependency(DataTypeProperty, BitOffsetProperty));
        }

        private class BitOffsetValidateRule : PropertyRule
        {
            public BitOffsetValidateRule()
                : base(BitOffsetProperty)
            {
            }

            protected override void Execute(RuleContext context)
            {
                var info = (BitConditionInfo)context.Target;

                // Example: if GetBit returns 16, valid offsets are 0 to 15; -1 or 16 adds an
                // error, formatted with the bounds 0 and 15.
                var bit = DataTypeHelper.GetBit(info.DataType);
                if (info.BitOffset < 0 || info.BitOffset >= bit)
                {
                    context.AddErrorResult(info._stringParser.Format("${res:HMI_COMP_BitCondition_InvalidBitOffset}", 0, bit - 1));
                }
            }
        }
    }
}
