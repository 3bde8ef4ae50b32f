/*
 * A CSLA name/value list of the keys on the project's selected keyboard. Each entry is keyed by
 * the key's Id and shown with its text.
 */
using Csla;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.Components.DataSource
{
    public class SwitchMapkeyCollection : NameValueListBase<int, string>
    {
        private SwitchMapkeyCollection()
        {
        }

        public static SwitchMapkeyCollection Fetch()
        {
            return DataPortal.Fetch<SwitchMapkeyCollection>();
        }

        private void DataPortal_Fetch()
        {
            foreach (var keyInfo in KeysSource.Keys)
            {
                // Keys with Id 0 are left out, so they can never be picked as a mapped key.
                if (keyInfo.Id != 0)
                {
                    Items.Add(new NameValuePair(keyInfo.Id, keyInfo.Text));
                }
            }
        }
    }
}
