/*
 * Supplies the numeric-character data types as a localized list in two shapes. Fetch(bool) passes
 * its flag to the Csla data portal as criteria, and the portal picks the DataPortal_Fetch overload
 * whose parameter matches, which adds only Uint16 and Uint32. The parameterless Fetch reaches the
 * parameterless DataPortal_Fetch, which adds eleven types from Int16 through Float. Both paths use
 * the same resource keys for Uint16 and Uint32, so those two labels match across the lists.
 */
using System;



using Csla;
using Torvoto.Annotations;
using ICSharpCode.Core;

namespace FenviDor.Components.DataSource
{
    /// <summary>
    /// 数据类型数据源
    /// </summary>
   public class NumericCharDataTypeCollection : NameValueListBase<FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType, string>
    {
       /// <summary>
       /// 构造函数
       /// </summary>
       private NumericCharDataTypeCollection()
       { }

       /// <summary>
       /// 带参数的构造函数
       /// </summary>
       private NumericCharDataTypeCollection(bool ispassword)
       { }

       /// <summary>
       /// 根据参数返回对象
       /// </summary>
       /// <param name="ispassword"></param>
       /// <returns></returns>
       public static NumericCharDataTypeCollection Fetch(bool ispassword)
       {
            // The boolean becomes the fetch criteria; a call with true and a call with false both
            // end in the overload below.
            return DataPortal.Fetch<NumericCharDataTypeCollection>(ispassword);
       }
       /// <summary>
       /// The data portal finds this overload by reflection, so UsedImplicitly marks it.
       /// </summary>
       [UsedImplicitly]
       private void DataPortal_Fetch(bool ispassword)
       {
           // Uint16 is added before Uint32, so the short list keeps the same relative order as the
           // full one.
           Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Uint16, StringParser.Parse("${res:FenviDor.Components.Uint16}")));
           Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Uint32, StringParser.Parse("${res:FenviDor.Components.Uint32}")));
       }
        /// <summary>
        /// 当前类的静态获取方式
        /// </summary>
        /// <returns></returns>
        public static NumericCharDataTypeCollection Fetch()
        {
            // With no criteria, the portal calls the parameterless DataPortal_Fetch.
            return DataPortal.Fetch<NumericCharDataTypeCollection>();
        }
        private void DataPortal_Fetch()
        {
            // Signed, unsigned, BCD, hex and binary types come in 16-bit and 32-bit pairs with
            // Float last, and the list keeps this insertion order.
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Int16,
                StringParser.Parse("${res:FenviDor.Components.Int16}")));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Uint16,
                
                StringParser.Parse("${res:FenviDor.Components.Uint16}")));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Int32,
                StringParser.Parse("${res:FenviDor.Components.Int32}")));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Uint32,
                StringParser.Parse("${res:FenviDor.Components.Uint32}")));

            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.BCD16,
                StringParser.Parse("${res:FenviDor.Components.BCD16}")));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.BCD32,
                StringParser.Parse("${res:FenviDor.Components.BCD32}")));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Hex16,
                StringParser.Parse("${res:FenviDor.Components.Hex16}")));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Hex32,
                StringParser.Parse("${res:FenviDor.Components.Hex32}")));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Binary16,
                StringParser.Parse("${res:FenviDor.Components.Binary16}")));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Binary32,
                StringParser.Parse("${res:FenviDor.Components.Binary32}")));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Float,
                StringParser.Parse("${res:FenviDor.Components.Float}")));
        }
    }
}
