using Csla;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// Lookup list of the FlexLINK binding choices with their display texts (the FlexLINK settings page lists it).
    /// </summary>
    public class BandingTypeCollection : NameValueListBase<BandingType, string>
    {
        private BandingTypeCollection()
        { }

        public static BandingTypeCollection Fetch()
        {
            return DataPortal.Fetch<BandingTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(BandingType.Change, "改绑并修改原设备"));
            Items.Add(new NameValuePair(BandingType.Bind, "改绑不修改源设备"));
        }
    }
}
