using Csla;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// The opacities a window background may take (HMIWindowBackground.Opacity, in percent): the five levels the
    /// importer maps legacy transparency codes 0-4 to (PositionConverter.ResolveLevel).
    /// </summary>
    public class HMIWindowOpacityCollection : NameValueListBase<int, string>
    {
        private HMIWindowOpacityCollection()
        {
        }

        public static HMIWindowOpacityCollection Fetch()
        {
            return DataPortal.Fetch<HMIWindowOpacityCollection>();
        }

        private void DataPortal_Fetch()
        {
            foreach (var level in new[] { 0, 20, 50, 80, 100 })
            {
                Items.Add(new NameValuePair(level, level + "%"));
            }
        }
    }
}
