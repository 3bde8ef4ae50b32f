/*
 * Holds the horizontal placement of a numeric-character part, an alignment and a margin, as a CSLA
 * child business object that adds no validation rules of its own. CreateAsChild yields an instance
 * aligned Right, FetchAsChild fills one from a DTO, and Save writes the values back into a DTO the
 * caller supplies. The alignment moves between the model and DTO enum types through the FromDto
 * and ToDto helpers of NumericCharHorizontalAlignmentTypeExtension.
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
    /// 数字字符横向位置
    /// </summary>
    [Serializable]
    public class NumericCharHorizontalPositionInfo
        : XmlModelBase<NumericCharHorizontalPositionInfo>
    {
        /// <summary>
        /// 对齐方式
        /// </summary>
        public static readonly PropertyInfo<NumericCharHorizontalAlignmentType> NumericCharHorizontalAlignmentTypeProperty = RegisterProperty<NumericCharHorizontalAlignmentType>(c => c.NumericCharHorizontalAlignmentType);
        /// <summary>
        /// 对齐方式
        /// </summary> 
        public NumericCharHorizontalAlignmentType NumericCharHorizontalAlignmentType
        {
            get { return GetProperty(NumericCharHorizontalAlignmentTypeProperty); }
            set { SetProperty(NumericCharHorizontalAlignmentTypeProperty, value); }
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
        private NumericCharHorizontalPositionInfo()
        {
        }

        /// <summary>
        /// 创建实例方法
        /// </summary>
        public static NumericCharHorizontalPositionInfo CreateAsChild()
        {
            return DataPortal.CreateChild<NumericCharHorizontalPositionInfo>();
        }

        /// <summary>
        /// Only the alignment gets an explicit default, and Margin stays at 0.0, the double
        /// default. Checks are bypassed, so the assignment runs no property rules.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                NumericCharHorizontalAlignmentType = NumericCharHorizontalAlignmentType.Right;
            }
            base.Child_Create();
        }

        /// <summary>
        /// 数字字符横向位置
        /// </summary>
        public static NumericCharHorizontalPositionInfo FetchAsChild(NumericCharHorizontalPositionInfoDto numericCharHorizontalPositionInfoDto)
        {
            return DataPortal.FetchChild<NumericCharHorizontalPositionInfo>(numericCharHorizontalPositionInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(NumericCharHorizontalPositionInfoDto numericCharHorizontalPositionInfoDto)
        {
            // A null DTO throws ArgumentNullException before any property is touched, so nothing
            // is left half-loaded.
            if (numericCharHorizontalPositionInfoDto == null)
                throw new ArgumentNullException("numericCharHorizontalPositionInfoDto");
            using (BypassPropertyChecks)
            {
                // FromDto here and ToDto in Save have to map back to each other, or a
                // fetch-then-save round trip would change the stored alignment.
                NumericCharHorizontalAlignmentType = NumericCharHorizontalAlignmentTypeExtension.FromDto(numericCharHorizontalPositionInfoDto.NumericCharHorizontalAlignmentType);
                Margin = numericCharHorizontalPositionInfoDto.Margin;
            }
        }

        public void Save(NumericCharHorizontalPositionInfoDto numericCharHorizontalPositionInfoDto)
        {
            if (numericCharHorizontalPositionInfoDto == null)
                throw new ArgumentNullException("numericCharHorizontalPositionInfoDto");
            // Writes into the DTO that the caller owns, and nothing is returned.
            numericCharHorizontalPositionInfoDto.NumericCharHorizontalAlignmentType = NumericCharHorizontalAlignmentTypeExtension.ToDto(NumericCharHorizontalAlignmentType);
            numericCharHorizontalPositionInfoDto.Margin = Margin;
        }
    }
}
