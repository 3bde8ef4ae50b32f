/*
 * CSLA read-only name/value list pairing the two IP value types with Chinese display labels. The
 * private constructor forces callers through Fetch, whose data portal call fills the items in
 * DataPortal_Fetch.
 */
using Csla;
using FenviDor.Hmi.Device;

namespace FenviDor.HMI.HMISetting
{
    public class IPValueTypeCollection : NameValueListBase<IPValueType, string>
    {
        private IPValueTypeCollection()
        {
        }

        public static IPValueTypeCollection Fetch()
        {
            return DataPortal.Fetch<IPValueTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(IPValueType.Fixed, "固定"));
            Items.Add(new NameValuePair(IPValueType.Variable, "可变"));
        }
    }
}
