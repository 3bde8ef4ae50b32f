/*
 * A CSLA name/value list of the two word-switch operations, add and subtract. Each label is a
 * localized resource string that StringParser resolves when the list is fetched.
 */
using ICSharpCode.Core;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;

namespace FenviDor.Components.DataSource
{
    public class SwitchWordTypeCollection : NameValueListBase<SwitchWordType, string>
    {
        private SwitchWordTypeCollection()
        {
        }

        public static SwitchWordTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchWordTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(SwitchWordType.Add, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.Add}")));
            Items.Add(new NameValuePair(SwitchWordType.Subtract, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.SwitchChange.Subtract}")));
        }
    }
}
