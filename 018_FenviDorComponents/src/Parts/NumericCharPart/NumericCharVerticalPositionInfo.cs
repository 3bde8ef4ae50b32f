/*
 * Holds the vertical placement of a numeric-character part, an alignment and a margin, as a CSLA
 * child business object that adds no validation rules of its own. CreateAsChild yields an instance
 * aligned Bottom, FetchAsChild fills one from a DTO, and Save writes the values back into a DTO
 * the caller supplies. The alignment moves between the model and DTO enum types through the
 * FromDto and ToDto helpers of NumericCharVerticalAlignmentTypeExtension.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Model;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数字字符垂直位置
    /// </summary>
    [Serializable]
    public class NumericCharVerticalPositionInfo
        : XmlModelBase<NumericCharVerticalPositionInfo>
    {
        /// <summary>
        /// 对齐方式
        /// </summary>
        public static readonly PropertyInfo<NumericCharVerticalAlignmentType> NumericCharVerticalAlignmentTypeProperty = RegisterProperty<NumericCharVerticalAlignmentType>(c => c.NumericCharVerticalAlignmentType);
        /// <summary>
        /// 对齐方式
        /// </summary> 
        public NumericCharVerticalAlignmentType NumericCharVerticalAlignmentType
        {
            get { return GetProperty(NumericCharVerticalAlignmentTypeProperty); }
            set { SetProperty(NumericCharVerticalAlignmentTypeProperty, value); }
        }
        /// <summary>
        /// 边距
        /// </summary>
        public static readonly PropertyInfo<double> MarginProperty = RegisterProperty<double>(c => c.Margin);
        /// <summary>
        /// 边距
        /// </summary>
        public double Margin
        {
            get { return GetProperty(MarginProperty); }
            set { SetProperty(MarginProperty, value); }
        }
        /// <summary>
        /// Private so that instances come only through the two DataPortal factory methods.
        /// </summary>
        private NumericCharVerticalPositionInfo()
        {
        }

        /// <summary>
        /// 创建实例方法
        /// </summary>
        public static NumericCharVerticalPositionInfo CreateAsChild()
        {
            return DataPortal.CreateChild<NumericCharVerticalPositionInfo>();
        }

        /// <summary>
        /// Only the alignment gets an explicit default, and Margin stays at 0.0, the double
        /// default. Checks are bypassed, so the assignment runs no property rules.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                NumericCharVerticalAlignmentType = NumericCharVerticalAlignmentType.Bottom;
            }
            base.Child_Create();
        }

        /// <summary>
        /// 数字字符垂直位置
        /// </summary>
        public static NumericCharVerticalPositionInfo FetchAsChild(NumericCharVerticalPositionInfoDto numericCharVerticalPositionInfoDto)
        {
            return DataPortal.FetchChild<NumericCharVerticalPositionInfo>(numericCharVerticalPositionInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(NumericCharVerticalPositionInfoDto numericCharVerticalPositionInfoDto)
        {
            // A null DTO throws ArgumentNullException before any property is touched, so nothing
            // is left half-loaded.
            if (numericCharVerticalPositionInfoDto == null)
                throw new ArgumentNullException("numericCharVerticalPositionInfoDto");
            using (BypassPropertyChecks)
            {
                // FromDto here and ToDto in Save have to map back to each other, or a
                // fetch-then-save round trip would change the stored alignment.
                NumericCharVerticalAlignmentType = NumericCharVerticalAlignmentTypeExtension.FromDto(numericCharVerticalPositionInfoDto.NumericCharVerticalAlignmentType);
                Margin = numericCharVerticalPositionInfoDto.Margin;
            }
        }

        public void Save(NumericCharVerticalPositionInfoDto numericCharVerticalPositionInfoDto)
        {
            if (numericCharVerticalPositionInfoDto == null)
                throw new ArgumentNullException("numericCharVerticalPositionInfoDto");
            // Writes into the DTO that the caller owns, and nothing is returned.
            numericCharVerticalPositionInfoDto.NumericCharVerticalAlignmentType = NumericCharVerticalAlignmentTypeExtension.ToDto(NumericCharVerticalAlignmentType);
            numericCharVerticalPositionInfoDto.Margin = Margin;
        }
    }
}
