/*
 * Converts the control-setting properties of a character part between the transfer object and the
 * model. Load builds a model and fills it through LoadCore, and Save writes back into a DTO the
 * caller supplies. Neither method reads or writes any fields here.
 */
using System;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{
    #region

    using FenviDor.Components.Parts.NumericCharPart;
    using System;

    #endregion

    /// <summary>
    /// 字符器件控制设置属性模型。
    /// </summary>
    [Serializable]
    public class NumericCharControlSettingPropertyModel : ModelBaseModel
    {
        /// <summary>
        /// 加载指定的传输对象。
        /// </summary>
        /// <param name="numericCharControlSettingPropertyInfoDto">字符器件控制设置属性传输对象。</param>
        [NotNull]
        public static NumericCharControlSettingPropertyModel Load(NumericCharControlSettingPropertyInfoDto numericCharControlSettingPropertyInfoDto)
        {
            // A null DTO throws before a model is created, so Load never returns a half-built
            // instance.
            if (numericCharControlSettingPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharControlSettingPropertyInfoDto");
            }

            var numericCharControlSettingPropertyModel = new NumericCharControlSettingPropertyModel();
            numericCharControlSettingPropertyModel.LoadCore(numericCharControlSettingPropertyInfoDto);
            return numericCharControlSettingPropertyModel;
        }

        private void LoadCore(NumericCharControlSettingPropertyInfoDto numericCharControlSettingPropertyInfoDto)
        {
        }

        /// <summary>
        /// 将当前模型保存到指定传输对象中。
        /// </summary>
        /// <param name="numericCharControlSettingPropertyInfoDto">字符器件控制设置属性传输对象。</param>
        public void Save(NumericCharControlSettingPropertyInfoDto numericCharControlSettingPropertyInfoDto)
        {
            // A null target throws, matching Load; nothing else is written into the DTO.
            if (numericCharControlSettingPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharControlSettingPropertyInfoDto");
            }
        }
    }
}
