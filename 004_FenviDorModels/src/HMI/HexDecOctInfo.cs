/*
 * Models one node of a number-base control tree: a HexType plus an unsigned minimum, maximum and
 * current value, held as CSLA child properties. It is built through one of two FetchAsChild
 * overloads. DataPortal.FetchChild then calls the Child_Fetch whose parameters match, which either
 * loads the four values with LoadProperty or copies them from a HexDecOctInfoDto through the
 * setters under BypassPropertyChecks. Save writes the four values back into a dto that the caller
 * supplies, and a Required rule is attached to Value.
 */
using System;
using System.Reflection;
using Csla;
using Csla.Rules.CommonRules;
using FenviDor.Model;
using FenviDor.Hmi.Device.Configuration;
using System.ComponentModel;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 进制管理器控件树结点数据模型
    /// </summary>
    /// <seealso cref="FenviDor.Model.XmlModelBase{FenviDor.Models.HMI.HexDecOctInfo}" />
    [Serializable]
    public class HexDecOctInfo : XmlModelBase<HexDecOctInfo>
    {
        #region 属性

        /// <summary>
        /// HexTypeProperty
        /// </summary>
        public static readonly PropertyInfo<HexType> HexTypeProperty =
            RegisterProperty(c => c.HexType);

        /// <summary>
        /// 进制类型
        /// </summary>
        public HexType HexType
        {
            get { return GetProperty(HexTypeProperty); }
            set { SetProperty(HexTypeProperty, value); }
        }

        /// <summary>
        /// MinimumProperty
        /// </summary>
        public static readonly PropertyInfo<uint> MinimumProperty =
            RegisterProperty(c => c.Minimum);

        /// <summary>
        /// 最小值
        /// </summary>
        public uint Minimum
        {
            get { return GetProperty(MinimumProperty); }
            set { SetProperty(MinimumProperty, value); }
        }

        /// <summary>
        /// MaximumProperty
        /// </summary>
        public static readonly PropertyInfo<uint> MaximumProperty =
           RegisterProperty(c => c.Maximum);

        /// <summary>
        /// 最大值
        /// </summary>
        [DefaultValue(0xffffffffU)]
        public uint Maximum
        {
            // DefaultValue is metadata for designers and serializers and does not itself store
            // 0xffffffff. The held maximum is whatever Child_Fetch or the setter supplies.
            get { return GetProperty(MaximumProperty); }
            set { SetProperty(MaximumProperty, value); }
        }

        /// <summary>
        /// ValueProperty
        /// </summary>
        public static readonly PropertyInfo<uint> ValueProperty =
           RegisterProperty(c => c.Value);

        /// <summary>
        /// 需要更新的值
        /// </summary>
        public uint Value
        {
            get { return GetProperty(ValueProperty); }
            set { SetProperty(ValueProperty, value); }
        }

        #endregion

        #region 工厂方法

        /// <summary>
        /// hex的构造函数
        /// </summary>
        private HexDecOctInfo()
        { }

        /// <summary>
        /// 新建子对象
        /// </summary>
        /// <param name="hextype">进制类型</param>
        /// <param name="minimum">进制最小值</param>
        /// <param name="maximum">进制最大值</param>
        /// <param name="value">进制的值</param>
        /// <returns></returns>
        public static HexDecOctInfo FetchAsChild(HexType hextype, uint minimum, uint maximum, uint? value)
        {
            // The value argument is nullable so callers can omit a current value. The argument
            // types decide which Child_Fetch the data portal runs.
            return DataPortal.FetchChild<HexDecOctInfo>(hextype, minimum,maximum,value);
        }

        /// <summary>
        /// 加载对象
        /// </summary>
        /// <param name="hextype">进制类型</param>
        /// <param name="minimum">进制最小值</param>
        /// <param name="maximum">进制最大值</param>
        /// <param name="value">进制的值</param>
        private void Child_Fetch(HexType hextype, uint minimum, uint maximum, uint? value)
        {
            LoadProperty(HexTypeProperty, hextype);
            LoadProperty(MinimumProperty, minimum);
            LoadProperty(MaximumProperty, maximum);
            LoadProperty(ValueProperty, value);
        }

        /// <summary>
        /// 添加必选项
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Base rules are added first. Value then gets a Required rule whose message is the
            // resource text formatted with Value's friendly name.
            BusinessRules.AddRule(new Required(ValueProperty, string.Format(FenviDor.Hmi.Properties.Resources.CSHexDecOctInfo, ValueProperty.FriendlyName)));
        }

        /// <summary>
        /// Dto overload: FetchChild routes this to the Child_Fetch that takes HexDecOctInfoDto,
        /// which throws ArgumentNullException for a null dto.
        /// </summary>
        public static HexDecOctInfo FetchAsChild(HexDecOctInfoDto hexDecOctInfoDto)
        {
            return DataPortal.FetchChild<HexDecOctInfo>(hexDecOctInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(HexDecOctInfoDto hexDecOctInfoDto)
        {
            if (hexDecOctInfoDto == null)
            {
                throw new ArgumentNullException("hexDecOctInfoDto");
            }
            using (BypassPropertyChecks)
            {
                // Only HexType needs conversion through FromDto. The three uint fields copy
                // directly and nothing here compares them, so for example Minimum 10 with Maximum
                // 5 loads as given.
                HexType = (hexDecOctInfoDto.HexType).FromDto();
                Minimum = (hexDecOctInfoDto.Minimum);
                Maximum = (hexDecOctInfoDto.Maximum);
                Value = (hexDecOctInfoDto.Value);
            }
        }

        public void Save(HexDecOctInfoDto hexDecOctInfoDto)
        {
            if (hexDecOctInfoDto == null)
            {
                throw new ArgumentNullException("hexDecOctInfoDto");
            }
            // Save reads the properties without altering them and overwrites all four dto fields,
            // converting HexType with ToDto; the caller keeps ownership of the dto.
            hexDecOctInfoDto.HexType = HexTypeExtension.ToDto(HexType);
            hexDecOctInfoDto.Minimum = (Minimum);
            hexDecOctInfoDto.Maximum = (Maximum);
            hexDecOctInfoDto.Value = (Value);
        }

        #endregion
    }
}
