// The pad's address match, declared nowhere in the sources: written from its caller (SearchAndReplaceViewModel).
// The address picker's model is put into the project's address search options, as 030's address search
// model does, and the options decide.
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;

namespace FenviDor.Pads.SearchAndReplace
{
    internal static class AddressSearchReplaceHelper
    {
        /// <summary>
        /// Whether the address is one the model asks for (device, kind, register, station, speed and address or range).
        /// </summary>
        public static bool IsMatch(AddressInfo address, SearchAddressModel model)
        {
            var services = HmiServices.ProjectService.CurrentProject.Services;
            var options = new AddressSearchOptions
            {
                AddressType = model.AddressType,
                ByRegister = model.UseAddress,
                UseWordRegisterAsBit = model.UseByteReference,
                ByStation = model.StationNOIsEnabled,
                StationNo = model.StationNO,
                SubAddressIndex = model.SubAddressIndex,
                BySpeed = model.SpeedIsEnabled,
                Speed = model.Speed,
                ByRange = model.UseRange,
                MainAddressOfLower = model.MainAddressOfLower,
                SubAddressOfLower = model.SubAddressOfLower,
                MainAddressOfUpper = model.MainAddressOfUpper,
                SubAddressOfUpper = model.SubAddressOfUpper,
                DeviceService = services.DeviceService,
                DeviceTagService = services.DeviceTagLibraryService,
                VariableTagService = services.VariableTagLibraryService,
                AddressLabelService = services.AddressLabelService,
            };
            AddressSearchOptionsBase selection = options;
            selection.DeviceId = model.DeviceId;
            selection.RegisterId = model.RegisterId.HasValue ? RegisterIdentity.FromCombinedRegisterId(model.RegisterId.Value) : (RegisterIdentity?)null;
            selection.FormulaRegisterId = model.FormulaRegisterId;
            return options.IsMatch(address);
        }
    }
}
