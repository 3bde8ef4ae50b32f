/*
 * Defines a child model with no properties of its own; FetchAsChild passes a DTO through the data
 * portal to Child_Fetch, and Save receives a DTO to write into.
 */
using System;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值文本固有属性
    /// </summary>
    [Serializable]
    public class NumericCharGraphicsesPropertyInfo : XmlModelBase<NumericCharGraphicsesPropertyInfo>
    {
        #region 方法

        #region Child Data Access

        /// <summary>
        /// 填充子数据
        /// </summary>
        public static NumericCharGraphicsesPropertyInfo FetchAsChild(NumericCharGraphicsesPropertyInfoDto numericCharGraphicsesPropertyInfoDto)
        {
            // DataPortal.FetchChild runs the private Child_Fetch with this same DTO.
            return DataPortal.FetchChild<NumericCharGraphicsesPropertyInfo>(numericCharGraphicsesPropertyInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(NumericCharGraphicsesPropertyInfoDto numericCharGraphicsesPropertyInfoDto)
        {
            // A null DTO throws ArgumentNullException before the load block runs.
            if (numericCharGraphicsesPropertyInfoDto == null)
                throw new ArgumentNullException("numericCharGraphicsesPropertyInfoDto");

            // 加载付随数据
            using (BypassPropertyChecks)
            {

            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="numericCharGraphicsesPropertyInfoDto"></param>
        public void Save(NumericCharGraphicsesPropertyInfoDto numericCharGraphicsesPropertyInfoDto)
        {
            // Save rejects a null DTO in the same way as Child_Fetch.
            if (numericCharGraphicsesPropertyInfoDto == null)
                throw new ArgumentNullException("numericCharGraphicsesPropertyInfoDto");

            // 保存付随数据
        }

        #endregion

        #endregion
    }
}
