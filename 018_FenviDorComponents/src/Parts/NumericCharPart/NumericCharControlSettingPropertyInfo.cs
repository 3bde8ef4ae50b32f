/*
 * Defines a control-settings child model with no properties of its own; FetchAsChild passes a DTO
 * through the data portal to Child_Fetch, and Save receives a DTO to write into.
 */
using System;
using System.Reflection;
using Csla;
using Csla.Core;
using FenviDor.Model;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值文本控制设定的属性信息
    /// </summary>
    [Serializable]
    public class NumericCharControlSettingPropertyInfo : XmlModelBase<NumericCharControlSettingPropertyInfo>
    {
        #region 方法

        #region Child Data Access

        /// <summary>
        /// 填充子数据
        /// </summary>
        public static NumericCharControlSettingPropertyInfo FetchAsChild(NumericCharControlSettingPropertyInfoDto numericCharControlSettingPropertyInfoDto)
        {
            // DataPortal.FetchChild runs the private Child_Fetch with this same DTO.
            return DataPortal.FetchChild<NumericCharControlSettingPropertyInfo>(numericCharControlSettingPropertyInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(NumericCharControlSettingPropertyInfoDto numericCharControlSettingPropertyInfoDto)
        {
            // A null DTO throws ArgumentNullException before the load block runs.
            if (numericCharControlSettingPropertyInfoDto == null)
                throw new ArgumentNullException("numericCharControlSettingPropertyInfoDto");

            // 加载付随数据
            using (BypassPropertyChecks)
            {

            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="numericCharControlSettingPropertyInfoDto"></param>
        public void Save(NumericCharControlSettingPropertyInfoDto numericCharControlSettingPropertyInfoDto)
        {
            // Save rejects a null DTO in the same way as Child_Fetch.
            if (numericCharControlSettingPropertyInfoDto == null)
                throw new ArgumentNullException("numericCharControlSettingPropertyInfoDto");

            // 保存付随数据
        }

        #endregion

        #endregion
    }
}
