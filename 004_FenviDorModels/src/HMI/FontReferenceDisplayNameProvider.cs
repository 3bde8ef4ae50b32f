/*
 * Supplies display names for HMI font references by reporting the font reference type and
 * resolving each key through FontNameCollection.
 */
using FenviDor.Hmi.Reference;
using FenviDor.Reference;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// HMI 中字体引用名提供者
    /// </summary>
    public class FontReferenceDisplayNameProvider : ReferenceKeyDisplayNameProviderBase
    {
        #region Overrides of ReferenceKeyDisplayNameProviderBase

        /// <summary>
        /// 获取引用对象类型
        /// </summary>
        public override string ReferenceType
        {
            get { return ReferenceTypes.Font.TypeName; }
        }

        public override string GetDisplayName(object key)
        {
            // The key must be a string: any other type makes the cast throw InvalidCastException,
            // while a null key passes the cast unchanged.
            return  FontNameCollection.GetFontDisplayName((string)key);
                 
        }
        #endregion
    }
}
