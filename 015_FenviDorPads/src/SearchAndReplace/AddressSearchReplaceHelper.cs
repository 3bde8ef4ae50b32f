// The pad's address match, used by SearchAndReplaceViewModel.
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
            return ToOptions(model).IsMatch(address);
        }

        /// <summary>
        /// The project's address search options for the model, over the whole project (the pad's match and the
        /// providers' search that locates its results share them).
        /// </summary>
        public static AddressSearchOptions ToOptions(SearchAddressModel model)
        {
            var services = HmiServices.ProjectService.CurrentProject.Services;
            var options = new AddressSearchOptions
            {
                ByRange = model.UseRange,
                MainAddressOfLower = model.MainAddressOfLower,
                SubAddressOfLower = model.SubAddressOfLower,
                MainAddressOfUpper = model.MainAddressOfUpper,
                SubAddressOfUpper = model.SubAddressOfUpper,
                AddressLabelService = services.AddressLabelService,
            };
            SetSelection(options, model, services);
            return options;
        }

        /// <summary>
        /// Puts the model's address kind, device, register, station and speed, and the project's device and
        /// tag services, into search or replace options (the pad's search and 052's replace context share it).
        /// </summary>
        public static void SetSelection(AddressSearchOptionsBase options, SearchAddressModel model, FsServiceContainer services)
        {
            options.AddressType = model.AddressType;
            options.ByRegister = model.UseAddress;
            options.UseWordRegisterAsBit = model.UseByteReference;
            options.ByStation = model.StationNOIsEnabled;
            options.StationNo = model.StationNO;
            options.SubAddressIndex = model.SubAddressIndex;
            options.BySpeed = model.SpeedIsEnabled;
            options.Speed = model.Speed;
            options.DeviceService = services.DeviceService;
            options.DeviceTagService = services.DeviceTagLibraryService;
            options.VariableTagService = services.VariableTagLibraryService;
            options.DeviceId = model.DeviceId;
            options.RegisterId = model.RegisterId.HasValue ? RegisterIdentity.FromCombinedRegisterId(model.RegisterId.Value) : null;
            options.FormulaRegisterId = model.FormulaRegisterId;
        }
    }
}
