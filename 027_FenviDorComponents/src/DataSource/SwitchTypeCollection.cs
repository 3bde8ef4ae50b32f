/*
 * A CSLA name/value list of the four bit-switch actions: open, close, not and reset. They appear
 * in that fixed order, and each label is a localized string that StringParser resolves from its
 * resource key.
 */
using ICSharpCode.Core;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;

namespace FenviDor.Components.DataSource
{
    public class SwitchTypeCollection : NameValueListBase<SwitchType, string>
    {
        private SwitchTypeCollection()
        {
        }

        public static SwitchTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            // The order of these calls sets the dropdown order, so changing it reorders the
            // choices users see.
            Items.Add(new NameValuePair(SwitchType.Open, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.Open}")));
            Items.Add(new NameValuePair(SwitchType.Close, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.Close}")));
            Items.Add(new NameValuePair(SwitchType.Not, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.Not}")));
            Items.Add(new NameValuePair(SwitchType.Reset, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.Reset}")));
        }
    }
}
