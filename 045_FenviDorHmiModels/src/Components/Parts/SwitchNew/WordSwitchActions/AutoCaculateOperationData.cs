/*
 * Holds the settings of an auto-calculate word-switch operation as a CSLA business object: a
 * nested manual-calculate child plus a flag and two integer timings. The constructor copies a DTO
 * into the registered properties, and SaveTo copies them back into a new DTO for the same round
 * trip. The address provider and location manager read the child through the
 * IAutoCaculateOperationData interface.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using Csla;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    [Serializable]
    public class AutoCaculateOperationData : ReversableBusinessBase<AutoCaculateOperationData>, IAutoCaculateOperationData
    {
        /// <summary>
        /// Registered as a child relationship, so CSLA treats the nested object as owned by this
        /// one and counts its state with this object's state.
        /// </summary>
        public static readonly PropertyInfo<ManualCaculateOperationData> ManualCaculateProperty = 
            RegisterProperty<ManualCaculateOperationData>(c => c.ManualCaculate, RelationshipTypes.Child);
        [NotNull]
        public ManualCaculateOperationData ManualCaculate
        {
            get => GetProperty(ManualCaculateProperty);
            set => SetProperty(ManualCaculateProperty, value);
        }

        public static readonly PropertyInfo<bool> ImmediatelyAfterActionProperty
            = RegisterProperty<bool>(c => c.ImmediatelyAfterAction);
        public bool ImmediatelyAfterAction
        {
            get => this.GetProperty(ImmediatelyAfterActionProperty);
            set => this.SetProperty(ImmediatelyAfterActionProperty, value);
        }

        public static readonly PropertyInfo<int> LagTimeProperty
            = RegisterProperty<int>(c => c.LagTime);
        public int LagTime
        {
            get => this.GetProperty(LagTimeProperty);
            set => this.SetProperty(LagTimeProperty, value);
        }

        public static readonly PropertyInfo<int> ExecutionTimeProperty
            = RegisterProperty<int>(c => c.ExecutionTime);
        public int ExecutionTime
        {
            get => this.GetProperty(ExecutionTimeProperty);
            set => this.SetProperty(ExecutionTimeProperty, value);
        }

        /// <summary>
        /// Explicit interface member that exposes the concrete child as its interface type, so
        /// interface consumers never see the concrete class.
        /// </summary>
        IManualCaculateOperationData IAutoCaculateOperationData.ManualCaculate => this.ManualCaculate;

        /// <summary>
        /// The function type is not kept on this object or in its DTO, so callers must supply it
        /// again each time a DTO is loaded.
        /// </summary>
        public AutoCaculateOperationData(AutoCaculateOperationDto dto, SwitchWordFuncTypeDto type)
        {
            // The type is passed down because the manual-calculate child needs it to build itself
            // from its own DTO.
            this.ManualCaculate = new ManualCaculateOperationData(dto.ManualCaculate, type);
            this.ImmediatelyAfterAction = dto.ImmediatelyAfterAction;
            this.LagTime = dto.LagTime;
            this.ExecutionTime = dto.ExecutionTime;
        }

        public AutoCaculateOperationDto SaveTo()
        {
            // Writes back every value the constructor read, with the child serialising itself, but
            // not the function type.
            return new AutoCaculateOperationDto()
            {
                ManualCaculate = this.ManualCaculate.SaveTo(),
                ImmediatelyAfterAction = this.ImmediatelyAfterAction,
                LagTime = this.LagTime,
                ExecutionTime = this.ExecutionTime,
            };
        }
    }
}
