/*
 * Converts a text part's vertical position, an alignment type plus a margin, between the transfer
 * object and the model. Load creates a model from a DTO, and Save copies both values back into an
 * existing DTO. The alignment is converted between the two enum types by FromDto and ToDto, and
 * the margin is copied unchanged.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 文本器件垂直位置模型
    /// </summary>
    [Serializable]
    public class NumericCharVerticalPositionModel : ModelBaseModel
    {
        /// <summary>
        /// 字符器件部件对齐方式
        /// </summary>
        public NumericCharVerticalAlignmentType NumericCharVerticalAlignmentType { get; set; }

        /// <summary>
        /// 离行的高度
        /// </summary>
        public double Margin { get; set; }

        /// <summary>
        /// 加载指定的传输对象。
        /// </summary>
        /// <param name="numericCharVerticalPositionInfoDto">文本器件垂直位置传输对象。</param>
        [NotNull]
        public static NumericCharVerticalPositionModel Load(NumericCharVerticalPositionInfoDto numericCharVerticalPositionInfoDto)
        {
            if (numericCharVerticalPositionInfoDto == null)
            {
                throw new ArgumentNullException("numericCharVerticalPositionInfoDto");
            }

            var numericCharVerticalPositionModel = new NumericCharVerticalPositionModel();

            numericCharVerticalPositionModel.LoadCore(numericCharVerticalPositionInfoDto);
            return numericCharVerticalPositionModel;
        }

        private void LoadCore(NumericCharVerticalPositionInfoDto numericCharVerticalPositionInfoDto)
        {
            // The DTO alignment enum is mapped to the model enum by the FromDto extension. The
            // margin is a double copied as is, with no range check, so a negative or zero value
            // loads unchanged.
            NumericCharVerticalAlignmentType = numericCharVerticalPositionInfoDto.NumericCharVerticalAlignmentType.FromDto();
            Margin = numericCharVerticalPositionInfoDto.Margin;
        }

        /// <summary>
        /// 将当前模型保存到指定传输对象中。
        /// </summary>
        /// <param name="numericCharVerticalPositionInfoDto">文本器件垂直位置传输对象。</param>
        public void Save(NumericCharVerticalPositionInfoDto numericCharVerticalPositionInfoDto)
        {
            if (numericCharVerticalPositionInfoDto == null)
            {
                throw new ArgumentNullException("numericCharVerticalPositionInfoDto");
            }

            // Both DTO fields are overwritten every time, so after Save the DTO reflects the model
            // exactly. The alignment goes back through ToDto, reversing the mapping used in
            // LoadCore.
            numericCharVerticalPositionInfoDto.NumericCharVerticalAlignmentType = NumericCharVerticalAlignmentType.ToDto() ;
            numericCharVerticalPositionInfoDto.Margin = Margin;
        }
    }
}
