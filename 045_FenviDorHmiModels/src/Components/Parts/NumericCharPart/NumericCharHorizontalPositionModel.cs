/*
 * Stores a horizontal alignment type and a margin and converts both to and from
 * NumericCharHorizontalPositionInfoDto, mapping the alignment through the FromDto and ToDto
 * extensions while copying the margin as a double.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{
/// <summary>
/// 水平位置项
/// </summary>
[Serializable()]
        public class NumericCharHorizontalPositionModel : ModelBaseModel
    {


        #region プロパティ
        /// <summary>
        /// 水平对齐方式
        /// </summary>
        public NumericCharHorizontalAlignmentType NumericCharHorizontalAlignmentType { get; set; }
        /// <summary>
        /// 边界
        /// </summary>
        public double Margin { get; set; }
        #endregion


        /// <summary>
        /// Null input throws ArgumentNullException; otherwise a fresh instance is filled by
        /// LoadCore and returned, never null.
        /// </summary>
        [NotNull]
        public static NumericCharHorizontalPositionModel Load(NumericCharHorizontalPositionInfoDto numericCharHorizontalPositionInfoDto)
        {
            if (numericCharHorizontalPositionInfoDto == null)
            {
                throw new ArgumentNullException("numericCharHorizontalPositionInfoDto");
            }

            var result = new NumericCharHorizontalPositionModel();
            result.LoadCore(numericCharHorizontalPositionInfoDto);
            return result;
        }


        private void LoadCore(NumericCharHorizontalPositionInfoDto numericCharHorizontalPositionInfoDto)
        {
            // The alignment enum is translated with FromDto rather than cast, so Save pairs it
            // with ToDto to keep a Load and Save round trip consistent.
            NumericCharHorizontalAlignmentType = numericCharHorizontalPositionInfoDto.NumericCharHorizontalAlignmentType.FromDto();
            Margin = numericCharHorizontalPositionInfoDto.Margin;
        }
        /// <summary>
        /// Writes both values into the caller's DTO after the same null check as Load; Margin is
        /// copied without rounding or range checks.
        /// </summary>
        public void Save(NumericCharHorizontalPositionInfoDto numericCharHorizontalPositionInfoDto)
        {
            if (numericCharHorizontalPositionInfoDto == null)
            {
                throw new ArgumentNullException("numericCharHorizontalPositionInfoDto");
            }
            numericCharHorizontalPositionInfoDto.NumericCharHorizontalAlignmentType = NumericCharHorizontalAlignmentType.ToDto();
            numericCharHorizontalPositionInfoDto.Margin = Margin;
        }




    }
}
