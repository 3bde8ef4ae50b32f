namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumberFormat
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Components.Parts.NumericCharPart.NumberFormat;
    using FenviDor.Hmi.Models.Address;

    /// <summary>
    /// Settings for how a numeric element shows and limits its value. Load builds one from a
    /// transfer object and Save writes it back. Each address-valued setting is paired with a
    /// constant and a value type, so both are kept whatever type is chosen.
    /// </summary>
    [Serializable]
    public class NumericCharNumberFormatPropertyModel : ModelBaseModel, INumericCharNumberFormatPropertyModel
    {
        /// <summary>
        /// Copied to and from the transfer object like every other setting. Nothing in this class
        /// reads it to skip any other setting.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Stored through FromDto and ToDto, so every enum value here needs a matching transfer
        /// value in both directions.
        /// </summary>
        public NumericCharDataType DataType { get; set; }

        #region 数值属性

        /// <summary>
        /// Gets or sets a byte that indicates the integer value of the NumericChar displayed on the HMI device.
        /// </summary>
        public byte IntegerValue { get; set; }

        /// <summary>
        /// Gets or sets a byte that indicates the decimal value of the NumericChar displayed on the HMI device.
        /// </summary>
        public byte DecimalValue { get; set; }

        /// <summary>
        /// Gets or sets a boolean that indicates whether the ‘+’ sign will be displayed all the time when the NumericChar is a positive integer.
        /// If set to True, the ‘+’ sign will be displayed all the time when the NumericChar is a positive integer; if set to False, the ‘+’ sign will not be displayed all the time.
        /// </summary>
        public bool IsShowPlus { get; set; }

        /// <summary>
        /// Gets or sets a boolean that indicates whether a zero will be displayed before the integer/decimal place of the NumericChar with a fixed length.
        /// If set to True, the NumericChar will show before zero; if set to False, the NumericChar will not show before zero.
        /// </summary>
        public bool IsShowBeforeZero { get; set; }

        #endregion

        #region 数值范围限定属性

        /// <summary>
        /// Gets or sets a boolean that indicates whether the numerical limit is enabled.
        /// If set to True, the numerical limit is enabled; if set to False, the numerical limit is not enabled.
        /// </summary>
        public bool IsNumericalLimit { get; set; }

        /// <summary>
        /// Gets or sets a NumericCharValueType that specifies the value type of the numerical lower limit.
        /// </summary>
        public NumericCharValueType MinValueType { get; set; }

        /// <summary>
        /// Gets or sets a NumericCharValueType that specifies the value type of the numerical upper limit.
        /// </summary>
        public NumericCharValueType MaxValueType { get; set; }

        /// <summary>
        /// Gets or sets a double that represents the constant value of the numerical lower limit of the NumericChar.
        /// </summary>
        public double MinValueConstant { get; set; }

        /// <summary>
        /// Gets or sets a double that represents the constant value of the numerical upper limit of the NumericChar.
        /// </summary>
        public double MaxValueConstant { get; set; }

        /// <summary>
        /// Null until a transfer object supplies an address. Load and Save both skip a null address
        /// rather than creating an empty one.
        /// </summary>
        public AddressModel MinValueVariable { get; set; }
        public AddressModel MaxValueVariable { get; set; }

        /// <summary>
        /// Explicit implementation so callers of the interface see only the read-only
        /// writable-address view. The settable model property stays on the class.
        /// </summary>
        IWritableAddress INumericCharNumberFormatPropertyModel.MinValueVariable
        {
            get { return MinValueVariable; }
        }

        IWritableAddress INumericCharNumberFormatPropertyModel.MaxValueVariable
        {
            get { return MaxValueVariable; }
        }

        #endregion

        #region 数值超值获取属性

        /// <summary>
        /// Gets or sets a boolean that indicates whether the numerical upper limit limit field is enabled.
        /// If set to True, when the value of the numerical field exceeds the numerical upper limit, the display will turn to another background color, and the AlarmNoticed event of the object is triggered
        /// If set to False, the upper limit field is not enabled.
        /// </summary>
        public bool IsExceedUpperLimit { get; set; }

        /// <summary>
        /// Gets or sets a boolean that indicates whether the numerical lower limit limit field is enabled.
        /// If set to True, when the value of the numerical field is less than the numerical lower limit, the display will turn to another background color, and the AlarmNoticed event of the object is triggered
        /// If set to False, the lower limit field is not enabled.
        /// </summary>
        public bool IsLowerLowerLimit { get; set; }

        /// <summary>
        /// Gets or sets a boolean that indicates whether the object flashes when it is no longer displayed.
        /// If set to True, when the value of the numerical upper limit is lower than the numerical lower limit, the display will flash.
        /// If set to False, the display will not flash.
        /// The default value is False.
        /// This property is available only when the IsLowerLowerLimit property is set to True.
        /// </summary>
        public bool IsTwinkleWhenLowerLimit { get; set; }

        /// <summary>
        /// Gets or sets a boolean that indicates whether the object flashes when it is no longer displayed.
        /// If set to True, when the value of the numerical upper limit is greater than the numerical lower limit, the display will flash.
        /// If set to False, the display will not flash.
        /// The default value is False.
        /// This property is available only when the IsExceedUpperLimit property is set to True.
        /// </summary>
        public bool IsTwinkleWhenUpperLimit { get; set; }

        /// <summary>
        /// Gets or sets a string that represent the color when the value is over upper limit.
        /// This property is available only when the IsExceedUpperLimit property is set to True.
        /// </summary>
        public string UpperLimitColor { get; set; }

        /// <summary>
        /// Gets or sets a string that represent the color when the value is over lower limit.
        /// This property is available only when the IsLowerLowerLimit property is set to True.
        /// </summary>
        public string LowerLimitColor { get; set; }

        #endregion

        #region 数值动画计算属性

        /// <summary>
        /// Gets or sets a boolean that indicates whether the numerical calculation is enabled.
        /// If set to True, the NumericChar object will enable the numerical calculation animation; if set to False, the numerical calculation animation is not enabled.
        /// </summary>
        public bool IsNumericalComputation { get; set; }

        /// <summary>
        /// Gets or sets a NumericalComputationType that specifies the general calculation type.
        /// </summary>
        public NumericalComputationType ComputationType { get; set; }

        /// <summary>
        /// Gets or sets a NumericCharValueType that specifies the value type of the lower limit of the value field before the proportional calculation.
        /// </summary>
        public NumericCharValueType ProportionMinValueType { get; set; }

        /// <summary>
        /// Gets or sets a NumericCharValueType that specifies the value type of the upper limit of the value field before the proportional calculation.
        /// </summary>
        public NumericCharValueType ProportionMaxValueType { get; set; }

        /// <summary>
        /// Gets or sets a double that represents the constant value of the value field before the proportional calculation lower limit.
        /// </summary>
        public double ProportionMinValueConstant { get; set; }

        /// <summary>
        /// Gets or sets a double that represents the constant value of the value field before the proportional calculation upper limit.
        /// </summary>
        public double ProportionMaxValueConstant { get; set; }

        /// <summary>
        /// Same null rule as the limit addresses: left null when the transfer object has none.
        /// </summary>
        public AddressModel ProportionMinValueVariable { get; set; }
        public AddressModel ProportionMaxValueVariable { get; set; }

        /// <summary>
        /// Read-only interface view of the model address, so the interface cannot replace it.
        /// </summary>
        IWritableAddress INumericCharNumberFormatPropertyModel.ProportionMinValueVariable
        {
            get { return ProportionMinValueVariable; }
        }

        IWritableAddress INumericCharNumberFormatPropertyModel.ProportionMaxValueVariable
        {
            get { return ProportionMaxValueVariable; }
        }

        /// <summary>
        /// Gets or sets a NumericCharValueType that specifies the Zoom value type of the proportion calculation.
        /// </summary>
        public NumericCharValueType ZoomValueType { get; set; }

        /// <summary>
        /// Gets or sets a NumericCharValueType that specifies the offset value type of the proportion calculation.
        /// </summary>
        public NumericCharValueType OffsetValueType { get; set; }

        /// <summary>
        /// Gets or sets a double that represents the Zoom constant value of the proportion calculation.
        /// </summary>
        public double ZoomValueConstant { get; set; }

        /// <summary>
        /// Gets or sets a double that represents the offset constant value of the proportion calculation.
        /// </summary>
        public double OffsetValueConstant { get; set; }

        /// <summary>
        /// Null until loaded from a transfer object, and never written back while null.
        /// </summary>
        public AddressModel ZoomValueVariable { get; set; }
        public AddressModel OffsetValueVariable { get; set; }

        /// <summary>
        /// Exposes the model address through the interface as a writable address without a setter.
        /// </summary>
        IWritableAddress INumericCharNumberFormatPropertyModel.ZoomValueVariable
        {
            get { return ZoomValueVariable; }
        }

        IWritableAddress INumericCharNumberFormatPropertyModel.OffsetValueVariable
        {
            get { return OffsetValueVariable; }
        }

        /// <summary>
        /// Copied with FromDto and ToDto alongside LogicValueType, LogicValueConstant and
        /// LogicValueVariable.
        /// </summary>
        public NumericalLogicType LogicType { get; set; }

        /// <summary>
        /// Gets or sets a NumericCharValueType that specifies the value type of the logic calculation.
        /// </summary>
        public NumericCharValueType LogicValueType { get; set; }

        /// <summary>
        /// Gets or sets a double that represents the constant value of the logic calculation.
        /// </summary>
        public double LogicValueConstant { get; set; }

        /// <summary>
        /// Optional, like the other variable addresses. Save leaves the transfer field untouched
        /// when this is null.
        /// </summary>
        public AddressModel LogicValueVariable { get; set; }

        IWritableAddress INumericCharNumberFormatPropertyModel.LogicValueVariable
        {
            get { return LogicValueVariable; }
        }

        #endregion

        #region 所见即所得

        /// <summary>
        /// A different setting from OffsetValueType above, which is the proportion offset. This one
        /// is paired with the byte OffSetValue.
        /// </summary>
        public OffSetType OffSetValueType { get; set; }

        /// <summary>
        /// A byte, so it holds 0 to 255 and cannot be negative.
        /// </summary>
        public byte OffSetValue { get; set; }

        /// <summary>
        /// Round-tripped by Load and Save next to IsEnabled.
        /// </summary>
        public bool IsPassword { get; set; }

        #endregion

        #region 宏指令

        /// <summary>
        /// Guid.Empty means no macro. Load forces this for transfer objects older than version 1.
        /// </summary>
        public Guid InputMacro { get; set; }

        /// <summary>
        /// Guid.Empty means no macro, with the same version rule as InputMacro.
        /// </summary>
        public Guid OutputMacro { get; set; }

        #endregion

        #region Models

        /// <summary>
        /// Always returns a new model. It never reuses an existing instance, so the caller owns the
        /// result.
        /// </summary>
        [NotNull]
        public static NumericCharNumberFormatPropertyModel Load([NotNull] NumericCharNumberFormatPropertyInfoDto numericCharNumberFormatPropertyInfoDto)
        {
            // Checked here, before construction, so a null argument never yields a half-built
            // model.
            if (numericCharNumberFormatPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharNumberFormatPropertyInfoDto");
            }

            // All properties start at their defaults, so any address that is null in the transfer
            // object stays null.
            var model = new NumericCharNumberFormatPropertyModel();
            model.LoadCore(numericCharNumberFormatPropertyInfoDto);

            return model;
        }

        /// <summary>
        /// Copies every setting from the transfer object into this model. Addresses are only
        /// assigned when present, so a null source leaves the field as it was.
        /// </summary>
        private void LoadCore([NotNull] NumericCharNumberFormatPropertyInfoDto numericCharNumberFormatPropertyInfoDto)
        {
            if (numericCharNumberFormatPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharNumberFormatPropertyInfoDto");
            }

            // Transfer objects below version 1 predate the macro fields, so whatever they hold
            // there is cleared to Guid.Empty. This writes into the caller's transfer object, not
            // only into the model.
            if(numericCharNumberFormatPropertyInfoDto.Version < 1){
                numericCharNumberFormatPropertyInfoDto.InputMacro = Guid.Empty;
                numericCharNumberFormatPropertyInfoDto.OutputMacro = Guid.Empty;
            }

            // Each line maps one transfer field; Save must mirror any field added here, or it will
            // not survive a round trip.
            this.IsEnabled = numericCharNumberFormatPropertyInfoDto.IsEnabled;
            this.IsPassword = numericCharNumberFormatPropertyInfoDto.IsPassword;

            this.DataType = numericCharNumberFormatPropertyInfoDto.DataType.FromDto();
            this.IntegerValue = numericCharNumberFormatPropertyInfoDto.IntegerValue;
            this.DecimalValue = numericCharNumberFormatPropertyInfoDto.DecimalValue;
            this.IsShowPlus = numericCharNumberFormatPropertyInfoDto.IsShowPlus;
            this.IsShowBeforeZero = numericCharNumberFormatPropertyInfoDto.IsShowBeforeZero;
            this.IsNumericalLimit = numericCharNumberFormatPropertyInfoDto.IsNumericalLimit;
            this.MinValueType = numericCharNumberFormatPropertyInfoDto.MinValueType.FromDto();
            this.MaxValueType = numericCharNumberFormatPropertyInfoDto.MaxValueType.FromDto();
            this.MinValueConstant = numericCharNumberFormatPropertyInfoDto.MinValueConstant;
            this.MaxValueConstant = numericCharNumberFormatPropertyInfoDto.MaxValueConstant;
            // AddressModel.Load is only called on a present address. A null here leaves
            // MinValueVariable at its current value instead of clearing it.
            if (numericCharNumberFormatPropertyInfoDto.MinValueVariable != null)
            {
                this.MinValueVariable = AddressModel.Load(numericCharNumberFormatPropertyInfoDto.MinValueVariable);
            }

            if (numericCharNumberFormatPropertyInfoDto.MaxValueVariable != null)
            {
                this.MaxValueVariable = AddressModel.Load(numericCharNumberFormatPropertyInfoDto.MaxValueVariable);
            }

            this.IsExceedUpperLimit = numericCharNumberFormatPropertyInfoDto.IsExceedUpperLimit;
            this.IsLowerLowerLimit = numericCharNumberFormatPropertyInfoDto.IsLowerLowerLimit;
            this.IsTwinkleWhenLowerLimit = numericCharNumberFormatPropertyInfoDto.IsTwinkleWhenLowerLimit;
            this.IsTwinkleWhenUpperLimit = numericCharNumberFormatPropertyInfoDto.IsTwinkleWhenUpperLimit;
            this.UpperLimitColor = numericCharNumberFormatPropertyInfoDto.UpperLimitColor;
            this.LowerLimitColor = numericCharNumberFormatPropertyInfoDto.LowerLimitColor;
            this.IsNumericalComputation = numericCharNumberFormatPropertyInfoDto.IsNumericalComputation;
            this.ComputationType = numericCharNumberFormatPropertyInfoDto.ComputationType.FromDto();
            this.ProportionMinValueType = numericCharNumberFormatPropertyInfoDto.ProportionMinValueType.FromDto();
            this.ProportionMaxValueType = numericCharNumberFormatPropertyInfoDto.ProportionMaxValueType.FromDto();
            this.ProportionMinValueConstant = numericCharNumberFormatPropertyInfoDto.ProportionMinValueConstant;
            this.ProportionMaxValueConstant = numericCharNumberFormatPropertyInfoDto.ProportionMaxValueConstant;
            // The proportion range addresses follow the same rule: a missing address keeps the
            // model's existing value.
            if (numericCharNumberFormatPropertyInfoDto.ProportionMinValueVariable != null)
            {
                this.ProportionMinValueVariable = AddressModel.Load(numericCharNumberFormatPropertyInfoDto.ProportionMinValueVariable);
            }

            if (numericCharNumberFormatPropertyInfoDto.ProportionMaxValueVariable != null)
            {
                this.ProportionMaxValueVariable = AddressModel.Load(numericCharNumberFormatPropertyInfoDto.ProportionMaxValueVariable);
            }

            this.ZoomValueType = numericCharNumberFormatPropertyInfoDto.ZoomValueType.FromDto();
            this.OffsetValueType = numericCharNumberFormatPropertyInfoDto.OffsetValueType.FromDto();
            this.ZoomValueConstant = numericCharNumberFormatPropertyInfoDto.ZoomValueConstant;
            this.OffsetValueConstant = numericCharNumberFormatPropertyInfoDto.OffsetValueConstant;
            if (numericCharNumberFormatPropertyInfoDto.ZoomValueVariable != null)
            {
                this.ZoomValueVariable = AddressModel.Load(numericCharNumberFormatPropertyInfoDto.ZoomValueVariable);
            }

            if (numericCharNumberFormatPropertyInfoDto.OffsetValueVariable != null)
            {
                this.OffsetValueVariable = AddressModel.Load(numericCharNumberFormatPropertyInfoDto.OffsetValueVariable);
            }

            this.LogicType = numericCharNumberFormatPropertyInfoDto.LogicType.FromDto();
            this.LogicValueType = numericCharNumberFormatPropertyInfoDto.LogicValueType.FromDto();
            this.LogicValueConstant = numericCharNumberFormatPropertyInfoDto.LogicValueConstant;
            if (numericCharNumberFormatPropertyInfoDto.LogicValueVariable != null)
            {
                this.LogicValueVariable = AddressModel.Load(numericCharNumberFormatPropertyInfoDto.LogicValueVariable);
            }

            this.OffSetValueType = numericCharNumberFormatPropertyInfoDto.OffSetValueType.FromDto();
            this.OffSetValue = numericCharNumberFormatPropertyInfoDto.OffSetValue;

            // Read after the version check above, so a pre-version-1 object always loads
            // Guid.Empty here.
            this.InputMacro = numericCharNumberFormatPropertyInfoDto.InputMacro;
            this.OutputMacro = numericCharNumberFormatPropertyInfoDto.OutputMacro;
        }

        /// <summary>
        /// Writes every setting into an existing transfer object, reusing its address objects where
        /// present. It ends by stamping the version, so Load keeps the macros next time.
        /// </summary>
        public void Save([NotNull] NumericCharNumberFormatPropertyInfoDto numericCharNumberFormatPropertyInfoDto)
        {
            if (numericCharNumberFormatPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharNumberFormatPropertyInfoDto");
            }

            numericCharNumberFormatPropertyInfoDto.IsEnabled = this.IsEnabled;
            numericCharNumberFormatPropertyInfoDto.IsPassword = this.IsPassword;
            numericCharNumberFormatPropertyInfoDto.DataType = this.DataType.ToDto();
            numericCharNumberFormatPropertyInfoDto.IntegerValue = this.IntegerValue;
            numericCharNumberFormatPropertyInfoDto.DecimalValue = this.DecimalValue;
            numericCharNumberFormatPropertyInfoDto.IsShowPlus = this.IsShowPlus;
            numericCharNumberFormatPropertyInfoDto.IsShowBeforeZero = this.IsShowBeforeZero;
            numericCharNumberFormatPropertyInfoDto.IsNumericalLimit = this.IsNumericalLimit;
            numericCharNumberFormatPropertyInfoDto.MinValueType = this.MinValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.MaxValueType = this.MaxValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.MinValueConstant = this.MinValueConstant;
            numericCharNumberFormatPropertyInfoDto.MaxValueConstant = this.MaxValueConstant;
            // A null model address leaves the transfer field untouched. Any address already there
            // survives, so clearing an address in the model does not clear it in the saved data.
            if (this.MinValueVariable != null)
            {
                // A new address transfer object is created only when none exists; otherwise the
                // existing one is overwritten in place.
                if (numericCharNumberFormatPropertyInfoDto.MinValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.MinValueVariable = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.MinValueVariable.Save(numericCharNumberFormatPropertyInfoDto.MinValueVariable);
            }

            if (this.MaxValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.MaxValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.MaxValueVariable = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.MaxValueVariable.Save(numericCharNumberFormatPropertyInfoDto.MaxValueVariable);
            }

            numericCharNumberFormatPropertyInfoDto.IsExceedUpperLimit = this.IsExceedUpperLimit;
            numericCharNumberFormatPropertyInfoDto.IsLowerLowerLimit = this.IsLowerLowerLimit;
            numericCharNumberFormatPropertyInfoDto.IsTwinkleWhenLowerLimit = this.IsTwinkleWhenLowerLimit;
            numericCharNumberFormatPropertyInfoDto.IsTwinkleWhenUpperLimit = this.IsTwinkleWhenUpperLimit;
            numericCharNumberFormatPropertyInfoDto.UpperLimitColor = this.UpperLimitColor;
            numericCharNumberFormatPropertyInfoDto.LowerLimitColor = this.LowerLimitColor;
            numericCharNumberFormatPropertyInfoDto.IsNumericalComputation = this.IsNumericalComputation;
            numericCharNumberFormatPropertyInfoDto.ComputationType = this.ComputationType.ToDto();
            numericCharNumberFormatPropertyInfoDto.ProportionMinValueType = this.ProportionMinValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.ProportionMaxValueType = this.ProportionMaxValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.ProportionMinValueConstant = this.ProportionMinValueConstant;
            numericCharNumberFormatPropertyInfoDto.ProportionMaxValueConstant = this.ProportionMaxValueConstant;
            // The proportion, zoom, offset and logic addresses use the same create-if-missing,
            // skip-if-null pattern.
            if (this.ProportionMinValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.ProportionMinValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.ProportionMinValueVariable = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.ProportionMinValueVariable.Save(numericCharNumberFormatPropertyInfoDto.ProportionMinValueVariable);
            }

            if (this.ProportionMaxValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.ProportionMaxValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.ProportionMaxValueVariable = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.ProportionMaxValueVariable.Save(numericCharNumberFormatPropertyInfoDto.ProportionMaxValueVariable);
            }

            numericCharNumberFormatPropertyInfoDto.ZoomValueType = this.ZoomValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.OffsetValueType = this.OffsetValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.ZoomValueConstant = this.ZoomValueConstant;
            numericCharNumberFormatPropertyInfoDto.OffsetValueConstant = this.OffsetValueConstant;
            if (this.ZoomValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.ZoomValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.ZoomValueVariable = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.ZoomValueVariable.Save(numericCharNumberFormatPropertyInfoDto.ZoomValueVariable);
            }

            if (this.OffsetValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.OffsetValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.OffsetValueVariable = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.OffsetValueVariable.Save(numericCharNumberFormatPropertyInfoDto.OffsetValueVariable);
            }

            numericCharNumberFormatPropertyInfoDto.LogicType = this.LogicType.ToDto();
            numericCharNumberFormatPropertyInfoDto.LogicValueType = this.LogicValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.LogicValueConstant = this.LogicValueConstant;
            if (this.LogicValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.LogicValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.LogicValueVariable = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.LogicValueVariable.Save(numericCharNumberFormatPropertyInfoDto.LogicValueVariable);
            }

            numericCharNumberFormatPropertyInfoDto.OffSetValueType = this.OffSetValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.OffSetValue = this.OffSetValue;

            numericCharNumberFormatPropertyInfoDto.InputMacro = this.InputMacro;
            numericCharNumberFormatPropertyInfoDto.OutputMacro = this.OutputMacro;

            // Set last, after the macros are written. Version 1 tells Load the macro Guids are
            // meaningful and must not be reset.
            numericCharNumberFormatPropertyInfoDto.Version = 1;
        }
        #endregion
    }
}
