/*
 * Holds a word-switch logic-calculate action as a CSLA business object: an operator in LogicMode
 * and a child variable in LogicData holding the operand. The constructor maps a DTO into these
 * properties, converting the mode with FromDto. SaveTo maps them back with ToDto. The explicit
 * interface property gives readers of ILogicCaculateOperationData the same variable as IVariable.
 */
using System;

using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    [Serializable]
    public class LogicCaculateOperationData :
        ReversableBusinessBase<LogicCaculateOperationData>, ILogicCaculateOperationData
    {
        /// <summary>
        /// 逻辑运算符。
        /// </summary>
        public SwitchLogicMode LogicMode
        {
            get { return GetProperty(LogicModeProperty); }
            set { SetProperty(LogicModeProperty, value); }
        }

        /// <summary>
        /// 对象注册属性<see cref="LogicMode"/>。
        /// </summary>
        public static readonly PropertyInfo<SwitchLogicMode> LogicModeProperty =
            RegisterProperty<SwitchLogicMode>(c => c.LogicMode);

        /// <summary>
        /// 指定逻辑数据。
        /// </summary>
        [NotNull]
        public VariableData LogicData
        {
            // Unlike LogicMode, which is a plain value property, LogicData is registered as a
            // child relationship.
            get { return GetProperty(LogicDataProperty); }
            set { SetProperty(LogicDataProperty, value); }
        }

        /// <summary>
        /// 对象注册属性<see cref="LogicData"/>。
        /// </summary>
        public static readonly PropertyInfo<VariableData> LogicDataProperty =
            RegisterProperty<VariableData>(c => c.LogicData, RelationshipTypes.Child);

        /// <summary>
        /// Returns the object stored under LogicDataProperty, not a copy made for the interface.
        /// </summary>
        IVariable ILogicCaculateOperationData.LogicData { get { return LogicData; } }

        public LogicCaculateOperationData(LogicCaculateOperationDto dto)
        {
            LogicMode = dto.LogicMode.FromDto();
            // LogicData is always built from the DTO; unlike the constant-set action, there is no
            // optional child that depends on a function type.
            LogicData = new VariableData(dto.LogicData);
        }

        public LogicCaculateOperationDto SaveTo()
        {
            // LogicData.SaveTo is called without a null check, so LogicData must be set before
            // saving.
            return new LogicCaculateOperationDto
            {
                LogicMode = LogicMode.ToDto(),
                LogicData = LogicData.SaveTo()
            };
        }
    }
}
