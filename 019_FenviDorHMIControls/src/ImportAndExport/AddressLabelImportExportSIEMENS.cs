/*
 * Imports address labels by opening a modal dialog whose view model is built from the source
 * labels and the optional device id, and returns that view model's labels once the dialog is
 * confirmed. RTU import returns null, export does nothing, and the other two import entry points
 * throw NotSupportedException.
 */
using FenviDor.Hmi.AddressLabel;
using FenviDor.Models.HMI;
using Caliburn.Micro;
using System;
using System.Collections.Generic;

namespace FenviDor.HMI.Controls.ImportAndExport
{
    public class AddressLabelImportExportSIEMENS : IAddressLibImportExport
    {
        public IEnumerable<IAddressLabel> Import(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null, bool IsMqttLabel = false)
        {
            var viewModel = new SIMENSAddressLabelImportViewModel(new AddressLabelInfo(), source, deviceId);

            // ShowDialog yields a nullable bool, so reading Value throws if the window manager
            // returns null rather than true or false.
            if (IoC.Get<IWindowManager>().ShowDialog(viewModel).Value)
            {
                return viewModel.AddressLabels;
            }
            // Cancelling gives null, not an empty sequence, so callers must check for null.
            return null;
        }

        public AddressLabelsWithRTUInfo ImportWithRTU(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null)
        {
            return null;
        }

        public void Export(IEnumerable<AddressLabelInfo> addressLabels)
        {
           
        }
        public string ImportNew(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null, bool IsMqttLabel = false)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<IAddressLabel> LoadFromData(string fileName, IEnumerable<AddressLabelInfo> source, bool IsMqttLabel = false, Guid? deviceId = null)
        {
            throw new NotSupportedException();
        }
    }
}
