/*
 * Supplies the two register number types, Constant and Variable, as a Csla name/value list, each
 * paired with localized display text. Callers use Fetch, which goes through the data portal to
 * DataPortal_Fetch, where the list is filled.
 */
using System;
using Csla;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.DataTransmissionPart.DataSource
{
    /// <summary>
    /// 寄存器数据类别
    /// </summary>
    [Serializable]
    public class DataTransmissionRegisterNumberTypeNameValueCollection : NameValueListBase<DataTransmissionRegisterNumberType, string>
    {
        /// <summary>
        /// Private, so instances come only from Fetch via the data portal.
        /// </summary>
        private DataTransmissionRegisterNumberTypeNameValueCollection()
        {
        }

        public static DataTransmissionRegisterNumberTypeNameValueCollection Fetch()
        {
            return DataPortal.Fetch<DataTransmissionRegisterNumberTypeNameValueCollection>();
        }

        public void DataPortal_Fetch()
        {
            // The text comes from resource tags resolved by StringParser, and Constant is added
            // before Variable.
            Items.Add(new NameValuePair(DataTransmissionRegisterNumberType.Constant, StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionItem.RegisterNumberType.Constant}")));
            Items.Add(new NameValuePair(DataTransmissionRegisterNumberType.Variable, StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionItem.RegisterNumberType.Variable}")));
        }
    }
}
