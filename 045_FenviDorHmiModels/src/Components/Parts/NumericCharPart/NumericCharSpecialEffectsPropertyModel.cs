/*
 * Converts a character part's special-effect properties between the transfer object and the model.
 * Load creates a new model and fills it through LoadCore, and Save writes into a DTO the caller
 * owns. Neither direction copies any field here.
 */
using FenviDor.Components.Parts.NumericCharPart;
using System;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{
    #region

    using System;

    #endregion

    /// <summary>
    /// 字符型部件特殊效果属性模型
    /// </summary>
    [Serializable]
    public class NumericCharSpecialEffectsPropertyModel : ModelBaseModel
    {
        /// <summary>
        /// 加载指定的传输对象。
        /// </summary>
        /// <param name="numericCharSpecialEffectsPropertyInfoDto">字符器件特殊效果属性传输对象。</param>
        [NotNull]
        public static NumericCharSpecialEffectsPropertyModel Load(NumericCharSpecialEffectsPropertyInfoDto numericCharSpecialEffectsPropertyInfoDto)
        {
            // A null DTO throws before a model is created, so Load returns either a complete
            // instance or nothing.
            if (numericCharSpecialEffectsPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharSpecialEffectsPropertyInfoDto");
            }
            var numericCharSpecialEffectsPropertyModel = new NumericCharSpecialEffectsPropertyModel();
            numericCharSpecialEffectsPropertyModel.LoadCore(numericCharSpecialEffectsPropertyInfoDto);
            return numericCharSpecialEffectsPropertyModel;
        }

        private void LoadCore(NumericCharSpecialEffectsPropertyInfoDto numericCharSpecialEffectsPropertyInfoDto)
        {
        }

        /// <summary>
        /// 将当前模型保存到指定传输对象中。
        /// </summary>
        /// <param name="numericCharSpecialEffectsPropertyInfoDto">字符器件特殊效果属性传输对象。</param>
        public void Save(NumericCharSpecialEffectsPropertyInfoDto numericCharSpecialEffectsPropertyInfoDto)
        {
            // The null check is the only thing Save does with the target; no fields are written
            // back into it.
            if (numericCharSpecialEffectsPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharSpecialEffectsPropertyInfoDto");
            }
        }
    }
}
