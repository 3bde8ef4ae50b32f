using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure;

namespace FenviDor.AddressBrowser.DataSource
{
    /// <summary>
    /// The addresses and address labels of the open project that fall under the browser's current
    /// AddressConditionInfo (device, register and, when asked, station).
    /// </summary>
    public class DataSourceAgency
    {
        private static DataSourceAgency _agency;

        public static DataSourceAgency GetDataSourceAgency()
        {
            return _agency ?? (_agency = new DataSourceAgency());
        }

        public static void ResetDataSourceAgency()
        {
            _agency = null;
        }

        /// <summary>
        /// The addresses the project uses (the keys of the address references) under the condition.
        /// </summary>
        public IEnumerable<AddressInfo> RestrictAddressInfo
        {
            get { return IoC.Resolve<IAddressReference>().Keys.Where(IsInCondition); }
        }

        /// <summary>
        /// The open project's address labels whose address is under the condition.
        /// </summary>
        public static IEnumerable<AddressLabelInfo> AddressLabels
        {
            get
            {
                return HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.Labels
                    .Select(AddressLabelInfo.FetchAsChild)
                    .Where(label => label.AddressInfo != null && IsInCondition(label.AddressInfo));
            }
        }

        private static bool IsInCondition(AddressInfo address)
        {
            var condition = AddressConditionInfo.GetAddrConditionInfo();
            return address.DeviceId == condition.DeviceID
                && address.RegisterId == condition.RegisterID
                && (!condition.IsStationID || address.StationNO == condition.StationID);
        }
    }
}
