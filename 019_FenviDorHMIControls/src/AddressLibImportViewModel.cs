/*
 * Dialog view model that imports address labels from a file for a device, using the import/export
 * implementation chosen by ImportExportType. Browse obtains a file name from that implementation,
 * passing the device's labels, device id and MQTT flag, and stores it in the model. Import then
 * loads labels from that file and keeps them in AddressLabelData. The dialog closes with true only
 * when at least one label came back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Services.Fs;
using FenviDor.Models.HMI;
using FenviDor.Models;
using FenviDor.View;
using FenviDor.Hmi.AddressLabel;

namespace FenviDor.HMI.Controls
{
    public class AddressLibImportViewModel:ScreenBase<AddressLabelLibImportInfo>
    {       

        AddressLibImportView view;



        ImportExportType ImportExportType
        {
            get;
            set;

        }






        IEnumerable<AddressLabelInfo> DeviceAddressLabelList
        {
            get;
            set;
        }
        Guid? DeviceId
        {
            get;
            set;
        }

        bool IsMqttLabel
        {
            get;
            set;
        }




        /// <summary>
        /// The constructor always overwrites this initial collection with its argument.
        /// </summary>
        Models.HMI.AddressLabelCollection CacheAddressLabels = new AddressLabelCollection();     
 
        public AddressLibImportViewModel(ImportExportType importExportType,IEnumerable<AddressLabelInfo> source,Models.HMI.AddressLabelCollection cacheAddressLabels,Guid? deviceId = null, bool isMqttLabel = false)
        {
            this.DisplayName=ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.WinTitle}");

            ImportExportType = importExportType;

            DeviceAddressLabelList = source;
            DeviceId = deviceId;
            IsMqttLabel = isMqttLabel;
            CacheAddressLabels = cacheAddressLabels;
            Model = AddressLabelLibImportInfo.CreateAsChild();
            // AddressLabelData starts as an empty list, so it is not null before Import runs.
            AddressLabelData = new List<IAddressLabel>();
          
            
        }

        protected override object CreateView()
        {
            view = new AddressLibImportView();
            return view;
        }



        List<IAddressLabel> _addressLabelData;
        public List<IAddressLabel> AddressLabelData
        {
            get 
            { 
                return _addressLabelData; }
            set
            {
                _addressLabelData = value;
                

            }
                
        }



        public void Browse()
        {
            string xmlFn = new ImportAndExport.AddressLibImportExportFactory(ImportExportType)
                .ImportExport.ImportNew(DeviceAddressLabelList, DeviceId, IsMqttLabel);
            Model.FileName = xmlFn;
        }

        public void Import()
        {

            if (!string.IsNullOrEmpty(Model.FileName))
            {

                // With IsRemoveoIdtags set, the load receives an empty list instead of the
                // device's labels. The replacement also stays in place for later Browse and Import
                // calls on this view model.
                if (Model.IsRemoveoIdtags)
                {
                    DeviceAddressLabelList = new List<AddressLabelInfo>();
                }
                AddressLabelData = new ImportAndExport.AddressLibImportExportFactory(ImportExportType).ImportExport.LoadFromData(Model.FileName,DeviceAddressLabelList, IsMqttLabel, DeviceId)?.ToList();               
                // A null or empty result leaves the dialog open without a message, and only a
                // non-empty load closes it with true.
                if (AddressLabelData == null ||AddressLabelData.Count==0)
                {
                    return;
                }
                TryClose(true);
                return;
            }            
            // This is reached only when no file name has been chosen.
            MessageService.ShowMessage(StringParser.Parse("${res:FenviDor.Invalid.data}"),null);
        }


        public void Cancel()
        {
            TryClose(false);
        }
    }
}
