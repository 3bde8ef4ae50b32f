/*
 * Holds the CSLA-managed settings of a manual-calculation word-switch action: loop direction, a
 * pulse-width variable, and optional upper and lower limit variables. The DTO constructor creates
 * only the limits that the loop setting and action type call for. SaveTo writes the current values
 * back into a ManualCaculateOperationDto, with any absent limit stored as null.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.Variable;
using Newtonsoft.Json;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    [Serializable]
    public class ManualCaculateOperationData : ReversableBusinessBase<ManualCaculateOperationData>, IManualCaculateOperationData
    {
        /// <summary>
        /// Registered CSLA property metadata; the getter and setter below go through it so the
        /// business base tracks changes.
        /// </summary>
        public static readonly PropertyInfo<LoopDirectionType> LoopDirectionProperty = RegisterProperty<LoopDirectionType>(c => c.LoopDirection);

        public LoopDirectionType LoopDirection
        {
            get { return GetProperty(LoopDirectionProperty); }
            set { SetProperty(LoopDirectionProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the variable as an owned child object
        /// rather than a plain value.
        /// </summary>
        public static readonly PropertyInfo<VariableData> PluseWithProperty = RegisterProperty<VariableData>(c => c.PluseWith, RelationshipTypes.Child);
        [NotNull]
        public VariableData PluseWith
        {
            get { return GetProperty(PluseWithProperty); }
            set { SetProperty(PluseWithProperty, value); }
        }

        public static readonly PropertyInfo<VariableData> UpperLimitProperty = RegisterProperty<VariableData>(c => c.UpperLimit, RelationshipTypes.Child);
        /// <summary>
        /// Null when the constructor saw no need for an upper bound, for example a non-looping
        /// Subtract action.
        /// </summary>
        [CanBeNull]
        public VariableData UpperLimit
        {
            get { return GetProperty(UpperLimitProperty); }
            set { SetProperty(UpperLimitProperty, value); }
        }

        public static readonly PropertyInfo<VariableData> LowerLimitProperty = RegisterProperty<VariableData>(c => c.LowerLimit, RelationshipTypes.Child);
        [CanBeNull]
        public VariableData LowerLimit
        {
            get { return GetProperty(LowerLimitProperty); }
            set { SetProperty(LowerLimitProperty, value); }
        }

        /// <summary>
        /// These explicit interface members expose the concrete VariableData as IVariable, the form
        /// that the address provider and location manager read.
        /// </summary>
        IVariable IManualCaculateOperationData.PluseWith => PluseWith;
        IVariable IManualCaculateOperationData.UpperLimit => UpperLimit;
        IVariable IManualCaculateOperationData.LowerLimit => LowerLimit;

        /// <summary>
        /// Limits that are not called for stay null even when the DTO carries them; for example,
        /// LoopDirection None with type Add creates only UpperLimit.
        /// </summary>
        public ManualCaculateOperationData(ManualCaculateOperationDto dto, SwitchWordFuncTypeDto type)
        {
            LoopDirection = dto.LoopDirection.FromDto();
            PluseWith = new VariableData(dto.PluseWith);
            // Looping needs both bounds; e.g. an Increase switch with Loop still gets a lower limit.
            if (LoopDirection == LoopDirectionType.ReverseLoop || LoopDirection == LoopDirectionType.ForwardLoop)
            {
                UpperLimit = new VariableData(dto.UpperLimit);
                LowerLimit = new VariableData(dto.LowerLimit);
            }
            else if (type == SwitchWordFuncTypeDto.Add || type == SwitchWordFuncTypeDto.Increase || type == SwitchWordFuncTypeDto.AssignPlus)
            {
                UpperLimit = new VariableData(dto.UpperLimit);
            }
            else if (type == SwitchWordFuncTypeDto.Subtract || type == SwitchWordFuncTypeDto.Decrease || type == SwitchWordFuncTypeDto.AssignMinus)
            {
                LowerLimit = new VariableData(dto.LowerLimit);
            }
        }

        /// <summary>
        /// PluseWith is dereferenced directly, so it must be set before saving, while missing
        /// limits pass through the null-conditional calls as null.
        /// </summary>
        public ManualCaculateOperationDto SaveTo()
        {
            return new ManualCaculateOperationDto
            {
                LoopDirection = LoopDirection.ToDto(),
                PluseWith = PluseWith.SaveTo(),
                UpperLimit = UpperLimit?.SaveTo(),
                LowerLimit = LowerLimit?.SaveTo()
            };
        }
    }
}
