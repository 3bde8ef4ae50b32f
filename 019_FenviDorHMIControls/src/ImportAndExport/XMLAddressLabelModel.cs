/*
 * Holds one flattened tag from an XML file: its dotted or indexed name, its data type text and its
 * byte offset.
 */
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using System.Windows;

namespace FenviDor.HMI.Controls.ImportAndExport
{
    public class XMLAddressLabelModel
    {
        public string XMLName { get; set; }
        public string XMLDataType { get; set; }
        public uint XMLNumber { get; set; }

    }
}
