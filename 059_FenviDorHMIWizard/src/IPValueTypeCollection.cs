using Csla;
using FenviDor.Hmi.Device;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// Fixed lookup pairing each IP mode with its display text for selection lists.
    /// </summary>
    public class IPValueTypeCollection : NameValueListBase<IPValueType, string>
    {
        /// <summary>
        /// Creates a new collection instance.
        /// </summary>
        private IPValueTypeCollection()
        { }

        public static IPValueTypeCollection Fetch()
        {
            return DataPortal.Fetch<IPValueTypeCollection>();
        }

        /// <summary>
        /// Fetches the list of available values
        /// </summary>
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(IPValueType.Fixed, "固定"));
            Items.Add(new NameValuePair(IPValueType.Variable, "可变"));
        }
    }
}
