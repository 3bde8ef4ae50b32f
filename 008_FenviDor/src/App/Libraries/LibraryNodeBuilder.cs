/*
 * Produces numbered register frames for the device's address labels. Build posts a status message,
 * freezes the node collection and numbers each label from 1 in enumeration order, mapping it
 * through the build context's services. Any failure becomes a build exception located at the Com1
 * tab under the devices root. AddAddressEntries instead appends frames whose indices the caller
 * supplies in a dictionary, using explicitly passed services.
 */
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Models.Device;
using System;
using System.Collections.Generic;

namespace App.Libraries
{
    internal class LibraryNodeBuilder
    {
        private readonly Torvoto.Services.IStringParser _stringParser;

        public LibraryNodeBuilder([Torvoto.Annotations.NotNull] Torvoto.Services.IStringParser stringParser)
        {
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            _stringParser = stringParser;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [Torvoto.Annotations.NotNull]
        public BuildResult Build([Torvoto.Annotations.NotNull] BuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new System.ArgumentNullException("buildContext");
            }
            try
            {
                // The parsed building-message resource is the format string, and the parsed
                // library node name fills its placeholder.
                buildContext.SetStatusMessage(string.Format(_stringParser.Parse("${res:Build_BuildingMessage}"), _stringParser.Parse("${res:FenviDor.Project.LibraryNodeName}")));

                var result = new BuildResult();

                // Record indices start from this counter, which is incremented before each use.
                uint address = 0;

                ItemCollection label2address = buildContext.Services.NodeCollection;
                IEnumerable<AddressItem> items = label2address.GetItems();
                label2address.Freeze();
 
                foreach (var plcAddressLabel in items)
                {
                    // Incrementing first makes the first index 1; three labels get indices 1, 2
                    // and 3.
                    ++address;
                    // Whether a label has a fixed address is passed to the mapper along with the
                    // address, label table and option services.
                    result.GetRecords().Add(new IndexedCell<RegisterFrame>(address, RegisterAddressing.RegisterMapper.BuildRegisterFrame(plcAddressLabel, buildContext.Services.Addresses, buildContext.Services.LabelTable, buildContext.Services.Options, plcAddressLabel.HasFixedAddress())));
                }
                return result;
            }
            catch (global::System.Exception)
            {
                var exception = new BuildException();
                exception.AddTabLocation(FenviDor.Hmi.Models.Device.DeviceLocationTable.Com1);
                exception.AddIdentityLocation(FenviDor.Hmi.Locating.RootLocationTable.Devices);
                throw exception;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddAddressEntries(BuildResult result, [Torvoto.Annotations.NotNull] IDictionary<AddressItem, int> addresses, ModelHolder model, IFormulaRegistry formulaRegistry, IReadonlyAddressLabelService labelService)
        {
            if (addresses == null)
            {
                throw new System.ArgumentNullException("addresses");
            }
            foreach (var plcAddressLabel in addresses)
            {
                // The dictionary value becomes the record index; in an unchecked context a
                // negative value such as -1 turns into 4294967295.
                result.GetRecords().Add(new IndexedCell<RegisterFrame>((uint)plcAddressLabel.Value, RegisterAddressing.RegisterMapper.BuildRegisterFrame(plcAddressLabel.Key, model, formulaRegistry, labelService, plcAddressLabel.Key.HasFixedAddress())));
            }
        }
    }
}
