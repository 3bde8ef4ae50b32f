/*
 * Supplies the three SpeedType values as a read-only name/value list whose display names are
 * localized resource strings, loaded through the CSLA data portal by Fetch.
 */
using Csla;
using FenviDor.Hmi.Address;
using ICSharpCode.Core;
using Csla.Core;
using Csla.Rules;
using FenviDor.Model;

namespace FenviDor.Models.HMI
{
    public class SpeedCollection : NameValueListBase<SpeedType, string>
    {
        private SpeedCollection()
        {
        }

        public static SpeedCollection Fetch()
        {
            return DataPortal.Fetch<SpeedCollection>();
        }

        /// <summary>
        /// Entries are added in the order Normal, Fast, Slow, and this order is the one the list
        /// keeps.
        /// </summary>
        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(SpeedType.Normal, StringParser.Parse("${res:FenviDor.Models.HMI.Speed_Speed0}")));
            Items.Add(new NameValuePair(SpeedType.Fast, StringParser.Parse("${res:FenviDor.Models.HMI.Speed_Speed1}")));
            Items.Add(new NameValuePair(SpeedType.Slow, StringParser.Parse("${res:FenviDor.Models.HMI.Speed_Speed2}")));
        }
    }
}
