/*
 * Supplies the fixed name-value list of type modes, constant (常数) and address (地址), each paired
 * with its display text.
 */
using Csla;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 类型模式项
    /// </summary>
    public class TypeModeItems:NameValueListBase<TypeModeType, string>
    {
         #region Factory Methods

         /// <summary>
         /// 获取一个支持列表的属性，并且它的相应值别
         /// </summary>
         /// <returns>属性列表集合</returns>
         public static TypeModeItems Fetch()
         {
             return DataPortal.Fetch<TypeModeItems>();
         }
         #endregion

         #region Server-Side Code

         /// <summary>
         /// 填充类型模式列表
         /// </summary>
         private void DataPortal_Fetch()
         {
             // The list is writable only for the two Add calls and is then locked, so callers get
             // a read-only list of two entries.
             IsReadOnly = false;
             Add(new NameValuePair(TypeModeType.Constant, "常数"));
             Add(new NameValuePair(TypeModeType.AddressInfo, "地址"));
             IsReadOnly = true;
         }

         #endregion
    }
}
