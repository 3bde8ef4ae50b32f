/*
 * A dialog view model over OPCUAAddressSelectorInfo that chooses its title resource by the info's
 * IsEdit flag. It also fills a map from each of eight OPC UA data types to a localized display
 * string. CreateView builds the view with the edit flag and standard name captured at
 * construction, so the view can load that standard's node list.
 */
namespace FenviDor.HMI.Controls
{
	using System.Collections.Generic;
	
	using FenviDor.HMIWizard.Configurations;
    using FenviDor.Models.HMI;
	using FenviDor.Services.Fs;
	using FenviDor.Project;
	using FenviDor.View;
    using System;
    using Csla;
    using System.Collections;

    public class OPCUAAddressSelectorViewModel : DialogScreenBase<FenviDor.Models.HMI.OPCUAAddressSelectorInfo>
    {
		public Dictionary<OPCUAAddressDataType, string> NumerberTypeCollection { get; set; }

        public ICollection<OPCUAStandardNode> PortList { get; set; }

        public bool IsEditNode { get; set; }

        public string StandardName { get; set; }

		public OPCUAAddressSelectorViewModel(OPCUAAddressSelectorInfo info,string standardName) : base(info)
        {
            // IsEdit is copied once; later changes to the info do not reach IsEditNode or the view
            // created from it.
            IsEditNode = info.IsEdit;
            StandardName = standardName;
            // The title is resolved from one of two resource keys, the edit one when IsEdit is
            // true and the add one otherwise.
            this.DisplayName = info.IsEdit ? ICSharpCode.Core.StringParser.Parse("${res:HmiConfiguration_OPCUATag_AddressSelectTitle_Edit}") : ICSharpCode.Core.StringParser.Parse("${res:HmiConfiguration_OPCUATag_AddressSelectTitle_Add}");
            // The dictionary is created before it is filled; Add throws on a duplicate key, so
            // each data type appears exactly once.
            NumerberTypeCollection = new Dictionary<OPCUAAddressDataType, string>();
            this.InitNumerberTypeCollection();
        }

        /// <summary>
		/// Initializes NumerberTypeCollection
        /// </summary>
        private void InitNumerberTypeCollection()
        {          
            this.NumerberTypeCollection.Add(OPCUAAddressDataType.SByte, StringParser.Parse("${res:FenviDor.Components.SByte}"));
            this.NumerberTypeCollection.Add(OPCUAAddressDataType.Byte, StringParser.Parse("${res:FenviDor.Components.Byte}"));
            this.NumerberTypeCollection.Add(OPCUAAddressDataType.Int16, StringParser.Parse("${res:FenviDor.Components.Int16}"));
            this.NumerberTypeCollection.Add(OPCUAAddressDataType.Uint16, StringParser.Parse("${res:FenviDor.Components.Uint16}"));
            this.NumerberTypeCollection.Add(OPCUAAddressDataType.Int32, StringParser.Parse("${res:FenviDor.Components.Int32}"));
            this.NumerberTypeCollection.Add(OPCUAAddressDataType.Uint32, StringParser.Parse("${res:FenviDor.Components.Uint32}"));
            this.NumerberTypeCollection.Add(OPCUAAddressDataType.Float, StringParser.Parse("${res:FenviDor.Components.Float}"));
            // The String type uses a display text from a different resource group than the seven
            // numeric types.
            this.NumerberTypeCollection.Add(OPCUAAddressDataType.String, StringParser.Parse("${res:WatchAddress_StringDataType}"));
        }

        /// <summary>
        /// create view.
        /// </summary>
        /// <returns>address selector view</returns>
        protected override object CreateView()
        {
            // A new view receives the current IsEditNode and StandardName values each time this is
            // called.
            return new OPCUAAddressSelectorView(this.IsEditNode, StandardName);
        }
    }
}
