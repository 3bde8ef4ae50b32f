/*
 * Builds a read-only name/value list that pairs each DialType with its localized display text,
 * through CSLA's data portal. Fetch asks the portal for the object, and the portal runs the
 * private constructor and then DataPortal_Fetch to fill it.
 */
using Csla;
using FenviDor.Hmi.Components.Parts.MeterPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.MeterPart.DataSource
{
    public class DialTypeCollection : NameValueListBase<DialType, string>
    {
        /// <summary>
        /// Private, so callers must go through Fetch and get a populated list instead of an empty
        /// one.
        /// </summary>
        private DialTypeCollection()
        {

        }

        public static DialTypeCollection Fetch()
        {
            return DataPortal.Fetch<DialTypeCollection>();
        }

        /// <summary>
        /// Items keep the order in which they are added here. Each label is resolved by
        /// StringParser at fetch time, so it reflects the language in use at that moment.
        /// </summary>
        private void DataPortal_Fetch()
        {
            this.Items.Add(new NameValuePair(DialType.RoundHandsUp, StringParser.Parse("${res:FenviDor.Components.Parts.MeterPart.DialType.RoundHandsUp}")));
            this.Items.Add(new NameValuePair(DialType.RoundHandsDown, StringParser.Parse("${res:FenviDor.Components.Parts.MeterPart.DialType.RoundHandsDown}")));
            this.Items.Add(new NameValuePair(DialType.OnTheSemicircle, StringParser.Parse("${res:FenviDor.Components.Parts.MeterPart.DialType.OnTheSemicircle}")));
            this.Items.Add(new NameValuePair(DialType.LowerSemiCircle, StringParser.Parse("${res:FenviDor.Components.Parts.MeterPart.DialType.LowerSemiCircle}")));
            this.Items.Add(new NameValuePair(DialType.ArcFromSet, StringParser.Parse("${res:FenviDor.Components.Parts.MeterPart.DialType.ArcFromSet}")));
        }
    }
}
