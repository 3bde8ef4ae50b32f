/*
 * Holds the normal settings of a meter component and converts them to and from MeterNormalInfoDto.
 * These are the dial type and angles, four bounds (minimum, maximum, lower, upper), the read
 * address, scale-range display, partial arc size and the zone colors. Each bound is kept as a
 * ValuesType selector together with both a constant and an address model, and Load and Save copy
 * all three whatever the selector holds. LoadCore copies fields in declaration order, converting
 * with FromDto and loading addresses through AddressModel.Load. Save reverses this with ToDto and
 * AddressModel.Save, and IMeterNormalModel sees the address models as IWritableAddress.
 */
#region using

using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal
{
    /// <summary>
    /// 仪表普通属性
    /// </summary>
    [Serializable]
    public class MeterNormalModel
        : ModelBaseModel, IMeterNormalModel
    {
        /// <summary>
        /// 表盘设置
        /// </summary>
        public DialType DialSetting { get; set; }

        /// <summary>
        /// 起始角度
        /// </summary>
        public int StartingAngle { get; set; }

        /// <summary>
        /// 结束角度
        /// </summary>
        public int EndAngle { get; set; }

        /// <summary>
        /// 最小值类型
        /// </summary>
        public ValuesType MinValue { get; set; }

        /// <summary>
        /// 最小值常数值
        /// </summary>
        public double MinConstantValue { get; set; }

        /// <summary>
        /// 最小值变量值
        /// </summary>
        public AddressModel MinVariablesValue { get; set; }

        /// <summary>
        /// 最大值类型
        /// </summary>
        public ValuesType MaxValue { get; set; }

        /// <summary>
        /// 最大值常数值
        /// </summary>
        public double MaxConstantValue { get; set; }

        /// <summary>
        /// 最大值变量值
        /// </summary>
        public AddressModel MaxVariablesValue { get; set; }

        /// <summary>
        /// 仪表值读地址
        /// </summary>
        public AddressModel ReadAddress { get; set; }

        /// <summary>
        /// 显示量程范围
        /// </summary>
        public bool DisplayRangeOfScale { get; set; }

        /// <summary>
        /// 下限类型
        /// </summary>
        public ValuesType LowerValue { get; set; }

        /// <summary>
        /// 下限常数值
        /// </summary>
        public double LowerConstantValue { get; set; }

        /// <summary>
        /// 下限变量值
        /// </summary>
        public AddressModel LowerVariablesValue { get; set; }

        /// <summary>
        /// 上限类型
        /// </summary>
        public ValuesType UpperValue { get; set; }

        /// <summary>
        /// 上限常数值
        /// </summary>
        public double UpperConstantValue { get; set; }

        /// <summary>
        /// 上限变量值
        /// </summary>
        public AddressModel UpperVariablesValue { get; set; }

        /// <summary>
        /// 局部宽度
        /// </summary>
        public int PartialWidth { get; set; }

        /// <summary>
        /// 局部外半径
        /// </summary>
        public double PartialOutRadius { get; set; }

        /// <summary>
        /// 自定义外半径
        /// </summary>
        public bool CustomOutRadius { get; set; }

        /// <summary>
        /// 颜色渐变
        /// </summary>
        public bool ColorGradients { get; set; }

        /// <summary>
        /// 正常量程颜色
        /// </summary>
        public string NormalZoneColor { get; set; }

        /// <summary>
        /// 下限颜色
        /// </summary>
        public string LowerColor { get; set; }

        /// <summary>
        /// 上限颜色
        /// </summary>
        public string UpperColor { get; set; }

        /// <summary>
        /// 最小值变量
        /// </summary>
        IWritableAddress IMeterNormalModel.MinVariablesValue
        {
            // Each explicit interface getter returns the same AddressModel instance as the public
            // property, typed as IWritableAddress. A bound loaded from a DTO without an address
            // returns null here.
            get { return MinVariablesValue; }
        }

        /// <summary>
        /// 最大值变量
        /// </summary>
        IWritableAddress IMeterNormalModel.MaxVariablesValue
        {
            get { return MaxVariablesValue; }
        }

        /// <summary>
        /// 仪表值读地址
        /// </summary>
        IWritableAddress IMeterNormalModel.ReadAddress
        {
            get { return ReadAddress; }
        }

        /// <summary>
        /// 下限变量
        /// </summary>
        IWritableAddress IMeterNormalModel.LowerVariablesValue
        {
            get { return LowerVariablesValue; }
        }

        /// <summary>
        /// 上限变量
        /// </summary>
        IWritableAddress IMeterNormalModel.UpperVariablesValue
        {
            get { return UpperVariablesValue; }
        }

        #region Load和Save的实现
        /// <summary>
        /// 使用DTO实例自身来加载数据(Load)。
        /// </summary>
        /// <param name="meterNormalInfoDto">仪表普通属性信息DTO实例。</param>
        /// <returns>仪表普通属性信息Model实例。</returns>
        [NotNull]
        public static MeterNormalModel Load(MeterNormalInfoDto meterNormalInfoDto)
        {
            // Load throws ArgumentNullException for a null DTO, so LoadCore can read every field
            // without its own check.
            if (meterNormalInfoDto == null)
            {
                throw new ArgumentNullException("meterNormalInfoDto");
            }

            var model = new MeterNormalModel();
            model.LoadCore(meterNormalInfoDto);
            return model;
        }

        private void LoadCore(MeterNormalInfoDto meterNormalInfoDto)
        {
            // DialSetting and the four selectors go through FromDto. The angles and other plain
            // values are copied unchanged, with no check that StartingAngle and EndAngle form any
            // particular range.
            DialSetting = meterNormalInfoDto.DialSetting.FromDto();
            StartingAngle = meterNormalInfoDto.StartingAngle;
            EndAngle = meterNormalInfoDto.EndAngle;
            // The minimum bound is loaded as three independent values: the selector, the constant
            // and, if present, the address. Because both alternatives are kept, switching the
            // selector later does not lose the other one. For example, a DTO with a constant of 0
            // and an address gives a model holding both, whichever the selector names.
            MinValue = meterNormalInfoDto.MinValue.FromDto();
            MinConstantValue = meterNormalInfoDto.MinConstantValue;
            if (meterNormalInfoDto.MinVariablesValue != null)
            {
                MinVariablesValue = AddressModel.Load(meterNormalInfoDto.MinVariablesValue);
            }
            MaxValue = meterNormalInfoDto.MaxValue.FromDto();
            MaxConstantValue = meterNormalInfoDto.MaxConstantValue;
            if (meterNormalInfoDto.MaxVariablesValue != null)
            {
                MaxVariablesValue = AddressModel.Load(meterNormalInfoDto.MaxVariablesValue);
            }
            // The read address is optional like the bound addresses. A missing one leaves
            // ReadAddress null; no empty address is created.
            if (meterNormalInfoDto.ReadAddress != null)
            {
                ReadAddress = AddressModel.Load(meterNormalInfoDto.ReadAddress);
            }
            DisplayRangeOfScale = meterNormalInfoDto.DisplayRangeOfScale;
            // The lower and upper limits follow the same selector, constant and optional address
            // pattern as the minimum and maximum.
            LowerValue = meterNormalInfoDto.LowerValue.FromDto();
            LowerConstantValue = meterNormalInfoDto.LowerConstantValue;
            if (meterNormalInfoDto.LowerVariablesValue != null)
            {
                LowerVariablesValue = AddressModel.Load(meterNormalInfoDto.LowerVariablesValue);
            }
            UpperValue = meterNormalInfoDto.UpperValue.FromDto();
            UpperConstantValue = meterNormalInfoDto.UpperConstantValue;
            if (meterNormalInfoDto.UpperVariablesValue != null)
            {
                UpperVariablesValue = AddressModel.Load(meterNormalInfoDto.UpperVariablesValue);
            }
            // The partial arc size, the radius flag, the gradient flag and the three color strings
            // are copied as they are, with no parsing of the colors. A null color string stays
            // null.
            PartialWidth = meterNormalInfoDto.PartialWidth;
            PartialOutRadius = meterNormalInfoDto.PartialOutRadius;
            CustomOutRadius = meterNormalInfoDto.CustomOutRadius;
            ColorGradients = meterNormalInfoDto.ColorGradients;
            NormalZoneColor = meterNormalInfoDto.NormalZoneColor;
            LowerColor = meterNormalInfoDto.LowerColor;
            UpperColor = meterNormalInfoDto.UpperColor;
        }

        /// <summary>
        /// 保存为DTO。
        /// </summary>
        /// <param name="meterNormalInfoDto">仪表普通属性信息DTO实例。</param>
        public void Save(MeterNormalInfoDto meterNormalInfoDto)
        {
            // A null target DTO is rejected before any field is written.
            if (meterNormalInfoDto == null)
            {
                throw new ArgumentNullException("meterNormalInfoDto");
            }

            // Save writes every value field and enum unconditionally, so the DTO always ends up
            // holding the model's values for them.
            meterNormalInfoDto.DialSetting = DialSetting.ToDto();
            meterNormalInfoDto.StartingAngle = StartingAngle;
            meterNormalInfoDto.EndAngle = EndAngle;
            meterNormalInfoDto.MinValue = MinValue.ToDto();
            meterNormalInfoDto.MinConstantValue = MinConstantValue;
            // A null model address leaves the DTO's existing address untouched instead of clearing
            // it. A non-null one writes into the DTO's address object, creating one only when it
            // is absent. For example, saving a model with MinVariablesValue null into a DTO that
            // already holds a minimum address keeps that old address in the DTO.
            if (MinVariablesValue != null)
            {
                if (meterNormalInfoDto.MinVariablesValue == null)
                {
                    meterNormalInfoDto.MinVariablesValue = new AddressInfoDto();
                }
                MinVariablesValue.Save(meterNormalInfoDto.MinVariablesValue);
            }
            // The maximum bound mirrors the minimum: the selector and constant are always written,
            // the address only when set.
            meterNormalInfoDto.MaxValue = MaxValue.ToDto();
            meterNormalInfoDto.MaxConstantValue = MaxConstantValue;
            if (MaxVariablesValue != null)
            {
                if (meterNormalInfoDto.MaxVariablesValue == null)
                {
                    meterNormalInfoDto.MaxVariablesValue = new AddressInfoDto();
                }
                MaxVariablesValue.Save(meterNormalInfoDto.MaxVariablesValue);
            }
            // The read address uses the same reuse-or-create rule as the bound addresses.
            if (ReadAddress != null)
            {
                if (meterNormalInfoDto.ReadAddress == null)
                {
                    meterNormalInfoDto.ReadAddress = new AddressInfoDto();
                }
                ReadAddress.Save(meterNormalInfoDto.ReadAddress);
            }
            meterNormalInfoDto.DisplayRangeOfScale = DisplayRangeOfScale;
            meterNormalInfoDto.LowerValue = LowerValue.ToDto();
            meterNormalInfoDto.LowerConstantValue = LowerConstantValue;
            if (LowerVariablesValue != null)
            {
                if (meterNormalInfoDto.LowerVariablesValue == null)
                {
                    meterNormalInfoDto.LowerVariablesValue = new AddressInfoDto();
                }
                LowerVariablesValue.Save(meterNormalInfoDto.LowerVariablesValue);
            }
            meterNormalInfoDto.UpperValue = UpperValue.ToDto();
            meterNormalInfoDto.UpperConstantValue = UpperConstantValue;
            if (UpperVariablesValue != null)
            {
                if (meterNormalInfoDto.UpperVariablesValue == null)
                {
                    meterNormalInfoDto.UpperVariablesValue = new AddressInfoDto();
                }
                UpperVariablesValue.Save(meterNormalInfoDto.UpperVariablesValue);
            }
            // The trailing fields are written back in the same order LoadCore reads them. So a
            // Load followed by a Save into a new DTO reproduces the values and, for addresses that
            // are present, their contents as AddressModel saves them.
            meterNormalInfoDto.PartialWidth = PartialWidth;
            meterNormalInfoDto.PartialOutRadius = PartialOutRadius;
            meterNormalInfoDto.CustomOutRadius = CustomOutRadius;
            meterNormalInfoDto.ColorGradients = ColorGradients;
            meterNormalInfoDto.NormalZoneColor = NormalZoneColor;
            meterNormalInfoDto.LowerColor = LowerColor;
            meterNormalInfoDto.UpperColor = UpperColor;
        }
        #endregion
    }
}
