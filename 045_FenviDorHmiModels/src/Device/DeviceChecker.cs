/*
 * Validates an HMI project model and reports each problem to the rule context as an error at a
 * location derived from the caller's parent location. Check runs three independent passes in
 * order. First, every address that DeviceAddressProvider finds under the parent location goes
 * through AddressUtils.Check. Next, the FTP password is validated when FTP is on. Last, each used
 * local port's work mode is checked against None and against the modes the matching HMI
 * configuration lists for that port's name.
 */
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Device
{
    public class DeviceChecker:IChecker
    {
        private readonly HMIProjectModel _model;

        public DeviceChecker([NotNull]HMIProjectModel model)
        {
            if (model == null)
            {
                throw new System.ArgumentNullException("model");
            }

            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            
            // Each search result carries its own location, so address errors point at where the
            // address is used rather than at the parent location.
            foreach (AddressSearchResult addressSearchResult in new DeviceAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
            }

            if (_model.IsFtp)
            {
                var location = parentLocation.AppendNew(RootLocationTable.OpenHMISetting);
                // The else-if chain reports only the first failing rule: a 3-character password
                // gets only the minimum-length error, and a 17-character one only the
                // maximum-length error. FtpPassword is read without a null check, so it must be
                // set whenever IsFtp is true.
                if (_model.FtpPassword.Length < 6)
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:ValidStringMinLength}").FormatWith(6), location);
                }
                else if (_model.FtpPassword.Length > 16)
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:ValidStringMaxLength}").FormatWith(16), location);
                }
                else if (string.Equals(_model.FtpPassword, "888888"))
                {
                    // The rejected value is the same one HMIProjectModel.LoadCore assigns to
                    // projects below version 3.
                    ruleContext.AddErrorResult(StringParser.Parse("${res:PasswordConfictHint}").FormatWith("888888"), location);
                }
                else if(_model.FtpPassword.Any(t=> t>127))
                {
                    // Any character above 127 falls outside 7-bit ASCII, so one accented letter is
                    // enough to raise this error.
                    ruleContext.AddErrorResult(StringParser.Parse("${res:OnlyASCIIStringRequired}"), location);
                }
            }


            if (_model.LocalConnectionInfo !=null && _model.LocalConnectionInfo.Ports != null&& _model.LocalConnectionInfo.Ports.Count > 0)
            {

                // Looked up once per check by matching the configuration Id to the model's ID;
                // when nothing matches, only the None check below can report a port.
                var hmiConfig =
                     HmiServices.DeviceConfigurationService.HmiProvider.GetConfigs().FirstOrDefault(
                       t => t.Id == _model.ID);
                foreach (PortModel port in _model.LocalConnectionInfo.Ports)
                {
                    if(!port.IsUsed)
                        continue;

                    if (port.WorkMode == CommunicationType.None)
                    {
                        ruleContext.AddErrorResult(
                                  StringParser.Parse("${res:FenviDor.Models.HMI.CommunicationTypeIsRequired}"),
                                  parentLocation.AppendNew(DeviceLocationTable.GetSerialLocationFrame(port.PortID)).AppendNew(ComLocationTable.WorkMode));
                    }

                    var item = hmiConfig == null ? null : hmiConfig.IPortConfigs.FirstOrDefault(x => x.DeviceName == port.PortName);
                    if (item != null && !item.CommunicationTypes.Where(x => x == port.WorkMode).Any())
                    {
                        ruleContext.AddErrorResult(
                              StringParser.Parse("${res:FenviDor.Models.HMI.CommunicationTypeIsRequired}"),
                              parentLocation.AppendNew(DeviceLocationTable.GetSerialLocationFrame(port.PortID)).AppendNew(ComLocationTable.WorkMode));
                    }
                }
            }
        }
    }
}
