/*
 * Converts a numeric-character display setting between its DTO form and a tree of CSLA business
 * objects, and back. NumericCharNumericSettingData holds the format values and owns two children:
 * a NumericLimitData and a NumericOperatorData. NumericOperatorData holds a
 * NumericOperatorSettingData only when its operator flag is on, and that object in turn holds the
 * single payload that its ComputationType selects. Each class loads itself in a DTO constructor
 * that builds its children the same way, and each SaveTo walks the same tree to produce fresh
 * DTOs. Saving relies on every flag or type value being matched by a populated child.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Logic;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Offset;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Ratio;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.SubMicro;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Zoom;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet
{
    /// <summary>
    /// Root of the setting tree: plain format fields plus two child objects, all kept as CSLA
    /// managed properties.
    /// </summary>
    [Serializable]
    public class NumericCharNumericSettingData : ReversableBusinessBase<NumericCharNumericSettingData>, INumericCharNumericSet
    {
        #region Properties
        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);

        /// <summary>
        /// 数据类型
        /// </summary>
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

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats the limit object as part of this
        /// object graph and its dirty and valid state counts toward this object's state.
        /// </summary>
        public static readonly PropertyInfo<NumericLimitData> NumericLimitProperty = RegisterProperty<NumericLimitData>(c => c.NumericLimit,RelationshipTypes.Child);

        public NumericLimitData NumericLimit
        {
            get { return GetProperty(NumericLimitProperty); }
            set { SetProperty(NumericLimitProperty, value); }
        }

        public static readonly PropertyInfo<NumericOperatorData> NumericOperatorProperty = RegisterProperty<NumericOperatorData>(c => c.NumericOperator, RelationshipTypes.Child);

        public NumericOperatorData NumericOperator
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
        #endregion
        # region Interface Implement
        /// <summary>
        /// Explicit interface members hand out the concrete children under their interface types,
        /// with only a getter, so callers using INumericCharNumericSet cannot replace them.
        /// </summary>
        INumericLimitData INumericCharNumericSet.NumericLimit
        {
            get { return NumericLimit; }
        }

        INumericOperatorData INumericCharNumericSet.NumericOperator
        {
            get { return NumericOperator; }
        }
        #endregion
        /// <summary>
        /// Loads inside BypassPropertyChecks, so no business rules run and no property-changed
        /// events fire while the DTO is copied in. The dto, dto.NumericLimit and
        /// dto.NumericOperator are all dereferenced, directly or in the child constructors.
        /// </summary>
        public NumericCharNumericSettingData(NumericCharNumericSettingDto dto)
        {
            using (BypassPropertyChecks)
            {

                // FromDto maps the DTO enum to the model enum, and SaveTo uses ToDto for the
                // reverse, so the two mappings must stay symmetric for a load-then-save round
                // trip.
                DataType = dto.DataType.FromDto();
                IntegerValue = dto.IntegerValue;

                DecimalValue = dto.DecimalValue;

                IsShowPlus = dto.IsShowPlus;

               IsLeadZero = dto.IsLeadZero;

                // Children are wrapped in new business objects built from the DTO members, so the
                // whole tree is loaded by this one constructor call.
                NumericLimit = new NumericLimitData(dto.NumericLimit);

                NumericOperator = new NumericOperatorData(dto.NumericOperator);

                IsShowZero = dto.IsShowZero;
            }
        }

        /// <summary>
        /// Builds a new DTO and recurses into each child's SaveTo, so NumericLimit and
        /// NumericOperator must be non-null here. Version is always written as 1, and the
        /// constructor never reads it.
        /// </summary>
        public NumericCharNumericSettingDto SaveTo()
        {
            return new NumericCharNumericSettingDto
                       {
                           DataType = DataType.ToDto(),

                           IntegerValue = IntegerValue,

                           DecimalValue = DecimalValue,

                           IsShowPlus = IsShowPlus,

                           IsLeadZero = IsLeadZero,

                           NumericLimit = NumericLimit.SaveTo(),

                           NumericOperator = NumericOperator.SaveTo(),

                           IsShowZero = IsShowZero,

                           Version = 1
                           
                       };
        }
    }


    /// <summary>
    /// Pairs an on/off switch with an optional operator setting, which is present only when the
    /// switch was on at construction.
    /// </summary>
    [Serializable]
    public class NumericOperatorData : ReversableBusinessBase<NumericOperatorData>, INumericOperatorData
    {
        #region Properties

        public static readonly PropertyInfo<bool> UseNumericalOperatorProperty = RegisterProperty<bool>(c => c.UseNumericalOperator);
         
        public bool UseNumericalOperator
        {
            get { return GetProperty(UseNumericalOperatorProperty); }
            set { SetProperty(UseNumericalOperatorProperty, value); }
        }

        /// <summary>
        /// Null whenever UseNumericalOperator was false when the object was built, because neither
        /// constructor creates it in that case.
        /// </summary>
        public static readonly PropertyInfo<NumericOperatorSettingData> NumericOperatorProperty = RegisterProperty<NumericOperatorSettingData>(c => c.NumericOperator, RelationshipTypes.Child);
        [CanBeNull]
        public NumericOperatorSettingData NumericOperator
        {
            get { return GetProperty(NumericOperatorProperty); }
            set { SetProperty(NumericOperatorProperty, value); }
        }


        #endregion

        #region Interface Implement

        /// <summary>
        /// Returns null through the interface when no operator setting exists, so interface callers
        /// must check before use.
        /// </summary>
        INumericOperatiorSettingData INumericOperatorData.NumericOperator
        {
            get { return NumericOperator; }
        }

        #endregion
        /// <summary>
        /// Reads dto.NumericOperator only when the flag is set, so a DTO with the flag off may
        /// carry null there without failing.
        /// </summary>
        public NumericOperatorData(NumericOperatorDto dto)
        {
            using (BypassPropertyChecks)
            {
                UseNumericalOperator = dto.UseNumericalOperator;

                if (dto.UseNumericalOperator)
                {
                    NumericOperator = new NumericOperatorSettingData(dto.NumericOperator);
                }
            }
        }

        /// <summary>
        /// Builds a new object without going through a DTO. The setters run outside
        /// BypassPropertyChecks, so normal CSLA property checks apply. With useOperator true, the
        /// setting starts from NumericOperatorSettingDto.Default for the given data type, which is
        /// converted with ToDto first.
        /// </summary>
        public NumericOperatorData(bool useOperator, DataType DataType)
        {
            UseNumericalOperator = useOperator;

            if (UseNumericalOperator)
            {
                NumericOperator = new NumericOperatorSettingData(NumericOperatorSettingDto.Default(DataType.ToDto()));    
                
            }
        }



        /// <summary>
        /// Writes the nested setting only when the flag is on. If the flag is later switched on
        /// through its setter, NumericOperator must be assigned before this call, because it is
        /// dereferenced without a check.
        /// </summary>
        public NumericOperatorDto SaveTo()
        {
            var o = new NumericOperatorDto { UseNumericalOperator = UseNumericalOperator };
            if (UseNumericalOperator)
            {
                o.NumericOperator = NumericOperator.SaveTo();
            }
            return o;
        }
    }

    /// <summary>
    /// Holds one numeric computation: ComputationType decides which one of the five payload
    /// properties is populated, and the others stay null.
    /// </summary>
    [Serializable]
    public class NumericOperatorSettingData : ReversableBusinessBase<NumericOperatorSettingData>, INumericOperatiorSettingData
    {
        /// <summary>
        /// Discriminator for the payloads. Both the constructor and SaveTo branch on it, so it must
        /// agree with whichever payload property is set.
        /// </summary>
        public static readonly PropertyInfo<NumericalComputationType> ComputationTypeProperty = RegisterProperty<NumericalComputationType>(c => c.ComputationType);
      

        public NumericalComputationType ComputationType
        {
            get { return GetProperty(ComputationTypeProperty); }
            set { SetProperty(ComputationTypeProperty, value); }
        }

        public static readonly PropertyInfo<RatioConversionData> RatioConversionProperty = RegisterProperty<RatioConversionData>(c => c.RatioConversion, RelationshipTypes.Child);

        [CanBeNull]
        public RatioConversionData RatioConversion
        {
            get { return GetProperty(RatioConversionProperty); }
            set { SetProperty(RatioConversionProperty, value); }
        }

        public static readonly PropertyInfo<ZoomData> ZoomProperty = RegisterProperty<ZoomData>(c => c.Zoom, RelationshipTypes.Child);

        [CanBeNull]
        public ZoomData Zoom
        {
            get { return GetProperty(ZoomProperty); }
            set { SetProperty(ZoomProperty, value); }
        }

        public static readonly PropertyInfo<SubMicroConversionData> SubMicroConversionProperty = RegisterProperty<SubMicroConversionData>(c => c.SubMicroConversion, RelationshipTypes.Child);
        [CanBeNull]
        public SubMicroConversionData SubMicroConversion
        {
            get { return GetProperty(SubMicroConversionProperty); }
            set { SetProperty(SubMicroConversionProperty, value); }
        }

        public static readonly PropertyInfo<LogicOperatorData> LogicOperatorProperty = RegisterProperty<LogicOperatorData>(c => c.LogicOperator, RelationshipTypes.Child);
        [CanBeNull]
        public LogicOperatorData LogicOperator
        {
            get { return GetProperty(LogicOperatorProperty); }
            set { SetProperty(LogicOperatorProperty, value); }
        }

        public static readonly PropertyInfo<OffsetData> OffsetProperty = RegisterProperty<OffsetData>(c => c.Offset, RelationshipTypes.Child);
        [CanBeNull]
        public OffsetData Offset
        {
            get { return GetProperty(OffsetProperty); }
            set { SetProperty(OffsetProperty, value); }
        }

        #region Interface Implement
        IRatioConversion INumericOperatiorSettingData.RatioConversion
        {
            get { return RatioConversion; }
        }

        IZoom INumericOperatiorSettingData.Zoom
        {
            get { return Zoom; }
        }

               
        ILogicOperator INumericOperatiorSettingData.LogicOperator
        {
            get { return LogicOperator; }
        }

        ISubMicroConversion INumericOperatiorSettingData.SubMicroConversion
        {
            get { return SubMicroConversion; }
        }
        #endregion


        /// <summary>
        /// Builds only the payload that matches the DTO's computation type. For example, with Zoom,
        /// only Zoom is created from dto.Zoom, while RatioConversion, SubMicroConversion,
        /// LogicOperator and Offset remain null. A type with no branch here leaves every payload
        /// null.
        /// </summary>
        public NumericOperatorSettingData(NumericOperatorSettingDto dto)
        {
            using (BypassPropertyChecks)
            {
                ComputationType = dto.ComputationType.FromDto();

                // This compares the DTO enum, while SaveTo compares the converted model enum, so
                // FromDto and ToDto must map these five values onto each other one to one.
                if (dto.ComputationType == NumericalComputationTypeDto.RatioTransformation)
                {
                    RatioConversion = new RatioConversionData(dto.RatioConversion);
                }
                else if (dto.ComputationType == NumericalComputationTypeDto.Zoom)
                {
                    Zoom = new ZoomData(dto.Zoom);
                }
                else if (dto.ComputationType == NumericalComputationTypeDto.SubMacro)
                {
                    SubMicroConversion = new SubMicroConversionData(dto.SubMicroConversion);
                }
                else if (dto.ComputationType == NumericalComputationTypeDto.LogicOperation)
                {
                    LogicOperator = new LogicOperatorData(dto.LogicOperator);
                }
                else if (dto.ComputationType == NumericalComputationTypeDto.Displacement)
                {
                    Offset = new OffsetData(dto.Offset);
                }
            }

        }

        /// <summary>
        /// Writes only the DTO member that matches the current ComputationType, and the other
        /// members are left unset. After ComputationType is changed, the matching payload must be
        /// assigned first, because it is dereferenced without a null check. A type with no branch
        /// yields a DTO that carries only ComputationType.
        /// </summary>
        public NumericOperatorSettingDto SaveTo()
        {
            var dto = new NumericOperatorSettingDto { ComputationType = ComputationType.ToDto() };
            if (ComputationType == NumericalComputationType.RatioTransformation)
            {
                dto.RatioConversion = RatioConversion.SaveTo();
            }
            else if (ComputationType == NumericalComputationType.Zoom)
            {
                dto.Zoom = Zoom.SaveTo();
            }
            else if (ComputationType == NumericalComputationType.SubMacro)
            {
                dto.SubMicroConversion = SubMicroConversion.SaveTo();
            }
            else if (ComputationType == NumericalComputationType.LogicOperation)
            {
                dto.LogicOperator = LogicOperator.SaveTo();
            }
            else if (ComputationType == NumericalComputationType.Displacement)
            {
                dto.Offset = Offset.SaveTo();
            }
            return dto;
        }



    }
}
