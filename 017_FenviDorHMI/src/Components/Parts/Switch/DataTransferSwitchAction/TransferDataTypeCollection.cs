/*
 * Supplies the list of transfer data types, Int, LongInt and Float, each paired with a localized
 * display name, for the data-transfer switch dialog.
 */
namespace FenviDor.Hmi.Components.Parts.Switch.DataTransferSwitchAction
{
    using System;
    using FenviDor.Services.Fs;
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using Csla;

    [Serializable]
    public class TransferDataTypeCollection : NameValueListBase<TransferDataType, string>
    {
        /// <summary>
        /// With a private constructor, instances can only be obtained through Fetch.
        /// </summary>
        private TransferDataTypeCollection()
        {
        }

        public static TransferDataTypeCollection Fetch()
        {
            // The CSLA data portal creates the instance and calls DataPortal_Fetch to fill it.
            return DataPortal.Fetch<TransferDataTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            // Entries are added in this order, which sets the order of the list.
            Items.Add(new NameValuePair(TransferDataType.Int, ICSharpCode.Core.StringParser.Parse("${res:HMI_PLCSetting_Ints}")));
            Items.Add(new NameValuePair(TransferDataType.LongInt, ICSharpCode.Core.StringParser.Parse("${res:HMI_PLCSetting_LongInts}")));
            Items.Add(new NameValuePair(TransferDataType.Float, ICSharpCode.Core.StringParser.Parse("${res:HMI_PLCSetting_Floats}")));
        }
    }

}
