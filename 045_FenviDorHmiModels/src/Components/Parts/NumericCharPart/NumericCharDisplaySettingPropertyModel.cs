/*
 * Converts the display settings of a character part, which hold only a position, between the
 * transfer object and the model. Load builds a new model from a DTO, and Save writes the model
 * into a DTO the caller owns. The position is converted in both directions by
 * GraphicsPositionModel, and a missing position is tolerated either way.
 */
using System;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{
    using FenviDor.Components.Parts.NumericCharPart;
    using FenviDor.GraphicsDesign;
    using System;

    /// <summary>
    /// 字符器件显示设置属性模型。
    /// </summary>
    [Serializable]
    public class NumericCharDisplaySettingPropertyModel : ModelBaseModel
    {
        /// <summary>
        /// 显示位置
        /// </summary>
        public GraphicsPositionModel Position { get; set; }

        /// <summary>
        /// 加载指定的传输对象。
        /// </summary>
        /// <param name="numericCharDisplaySettingPropertyInfoDto">字符器件显示设置属性传输对象。</param>
        [NotNull]
        public static NumericCharDisplaySettingPropertyModel Load(NumericCharDisplaySettingPropertyInfoDto numericCharDisplaySettingPropertyInfoDto)
        {
            if (numericCharDisplaySettingPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharDisplaySettingPropertyInfoDto");
            }

            var numericCharDisplaySettingPropertyModel = new NumericCharDisplaySettingPropertyModel();
            numericCharDisplaySettingPropertyModel.LoadCore(numericCharDisplaySettingPropertyInfoDto);
            return numericCharDisplaySettingPropertyModel;
        }

        private void LoadCore(NumericCharDisplaySettingPropertyInfoDto numericCharDisplaySettingPropertyInfoDto)
        {
            // When the DTO has no position, Position stays null instead of holding an empty model.
            if (numericCharDisplaySettingPropertyInfoDto.Position != null)
            {
                Position = GraphicsPositionModel.Load(numericCharDisplaySettingPropertyInfoDto.Position);
            }
        }

        /// <summary>
        /// 将当前模型保存到指定传输对象中。
        /// </summary>
        /// <param name="numericCharDisplaySettingPropertyInfoDto">字符器件显示设置属性传输对象。</param>
        public void Save(NumericCharDisplaySettingPropertyInfoDto numericCharDisplaySettingPropertyInfoDto)
        {
            if (numericCharDisplaySettingPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharDisplaySettingPropertyInfoDto");
            }

            // A null Position leaves the target's existing position untouched, so Save never
            // clears a value that is already in the DTO.
            if (Position != null)
            {
                // The target's position object is created only when needed, so Position.Save
                // always gets a non-null target and an existing object is written into in place.
                if (numericCharDisplaySettingPropertyInfoDto.Position == null)
                {
                    numericCharDisplaySettingPropertyInfoDto.Position = new GraphicsPositionDto();
                }

                Position.Save(numericCharDisplaySettingPropertyInfoDto.Position);
            }
        }
    }
}
