/*
 * A serializable CSLA child object holding the single-character input box's special-effects
 * settings. The private constructor means instances come only from the data portal, either empty
 * through CreateAsChild or from a DTO through FetchAsChild. The portal routes FetchAsChild to
 * Child_Fetch. Both Child_Fetch and Save reject a null DTO with ArgumentNullException.
 */
using System;
using Csla;
using FenviDor.Model;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    ///     单字符输入框特效属性信息
    /// </summary>
    [Serializable]
    public class NumericCharSpecialEffectsPropertyInfo : XmlModelBase<NumericCharSpecialEffectsPropertyInfo>
    {
        /// <summary>
        ///     私有构造函数
        /// </summary>
        private NumericCharSpecialEffectsPropertyInfo()
        {
        }

        #region Child Creator

        /// <summary>
        /// 创建单字符输入框属性信息
        /// </summary>
        public static NumericCharSpecialEffectsPropertyInfo CreateAsChild()
        {
            // The data portal runs the private constructor and returns the object as a new child,
            // so no DTO is involved.
            return DataPortal.CreateChild<NumericCharSpecialEffectsPropertyInfo>();
        }

        /// <summary>
        /// 通过数据传输对象构建单字符输入框实体对象。
        /// </summary>
        /// <param name="numericCharSpecialEffectsPropertyInfoDto">数据传输对象</param>
        /// <returns>对象实例</returns>
        public static NumericCharSpecialEffectsPropertyInfo FetchAsChild(NumericCharSpecialEffectsPropertyInfoDto numericCharSpecialEffectsPropertyInfoDto)
        {
            // The data portal forwards the DTO to Child_Fetch, which it matches by parameter type.
            // A null DTO therefore fails inside Child_Fetch rather than here.
            return DataPortal.FetchChild<NumericCharSpecialEffectsPropertyInfo>(numericCharSpecialEffectsPropertyInfoDto);
        }

        #endregion

        #region Child Creation Handler

        /// <summary>
        ///     从数据传输对象中加载数据。
        /// </summary>
        /// <param name="numericCharSpecialEffectsPropertyInfoDto">数据传输对象。</param>
        [System.Reflection.Obfuscation(Exclude = true)]
        private void Child_Fetch(NumericCharSpecialEffectsPropertyInfoDto numericCharSpecialEffectsPropertyInfoDto)
        {
            // The check comes before any loading, so a null DTO stops the fetch before any
            // property is touched.
            if (numericCharSpecialEffectsPropertyInfoDto == null) throw new ArgumentNullException("numericCharSpecialEffectsPropertyInfoDto");
            // BypassPropertyChecks suspends authorization and rule checks, so property values set
            // inside this block would not fire business rules.
            using (BypassPropertyChecks)
            {
            }
        }

        #endregion


        #region Save Handler

        /// <summary>
        ///     保存数据到数据传输对象中。
        /// </summary>
        /// <param name="numericCharSpecialEffectsPropertyInfoDto">数据传输对象。</param>
        public void Save(NumericCharSpecialEffectsPropertyInfoDto numericCharSpecialEffectsPropertyInfoDto)
        {
            // A null DTO fails fast, before anything is written to the target object.
            if (numericCharSpecialEffectsPropertyInfoDto == null) throw new ArgumentNullException("numericCharSpecialEffectsPropertyInfoDto");
        }

        #endregion
    }
}
