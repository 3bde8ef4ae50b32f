/*
 * CSLA business object holding a numeric part's logic-operator settings: an enable flag, a logic
 * type and a logic-value variable. It is loaded from a LogicOperatorDto and written back into a
 * new one by SaveTo. Through ILogicOperator it exposes LogicValue as an IVariable, which the logic
 * operator's address provider and location manager build on.
 */
using System;
using Csla;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Common;
using Newtonsoft.Json;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Logic
{
    /// <summary>
    /// 倍乘和偏移方式逻辑运算符数据part
    /// </summary>
    [Serializable]
    public class LogicOperatorData : ReversableBusinessBase<LogicOperatorData>,ILogicOperator
    {
        #region Csla

        /// <summary>
        /// Registered CSLA property; reads and writes go through GetProperty and SetProperty so the
        /// framework tracks changes.
        /// </summary>
        public static readonly PropertyInfo<bool> UseLogicOperatorProperty =
            RegisterProperty<bool>(c => c.UseLogicOperator);

        /// <summary>
        /// 是否使用逻辑运算
        /// </summary>
        public bool UseLogicOperator
        {
            get { return GetProperty(UseLogicOperatorProperty); }
            set { SetProperty(UseLogicOperatorProperty, value); }
        }

        public static readonly PropertyInfo<NumericalLogicType> LogicTypeProperty =
            RegisterProperty<NumericalLogicType>(c => c.LogicType);

        /// <summary>
        /// 逻辑运算类型
        /// </summary>
        public NumericalLogicType LogicType
        {
            get { return GetProperty(LogicTypeProperty); }
            set { SetProperty(LogicTypeProperty, value); }
        }

        /// <summary>
        /// Variable holding the logic operand; it is the only member of this type that carries
        /// addresses.
        /// </summary>
        public static readonly PropertyInfo<VariableData> LogicValueProperty =
            RegisterProperty<VariableData>(c => c.LogicValue);

        /// <summary>
        /// 逻辑值
        /// </summary>
        public VariableData LogicValue
        {
            get { return GetProperty(LogicValueProperty); }
            set { SetProperty(LogicValueProperty, value); }
        }

        #endregion

        /// <summary>
        /// Explicit interface member returning the same VariableData instance typed as IVariable.
        /// </summary>
        IVariable ILogicOperator.LogicValue
        {
            get { return LogicValue; }
        }

        /// <summary>
        /// The dto must not be null. BypassPropertyChecks lets the load assign properties without
        /// running rules or authorization checks.
        /// </summary>
        public LogicOperatorData(LogicOperatorDto dto)
        {
            using (BypassPropertyChecks)
            {
                // Only LogicType and LogicValue are copied from the dto.
                LogicType = dto.LogicType.FromDto();
                LogicValue = new VariableData(dto.LogicValue);
            }
        }

        /// <summary>
        /// Builds a fresh dto on each call; LogicValue must be non-null because its own SaveTo is
        /// called.
        /// </summary>
        public LogicOperatorDto SaveTo()
        {
            return new LogicOperatorDto
            {
                LogicType = LogicType.ToDto(),
                LogicValue = LogicValue.SaveTo(),
            };
        }
    }
}
