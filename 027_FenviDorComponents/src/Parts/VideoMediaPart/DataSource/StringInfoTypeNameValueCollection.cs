/*
 * Builds the CSLA name/value list that pairs each StringInfoType with a display label. Fetch goes
 * through the data portal, which calls DataPortal_Fetch to add the Fixed and RegisterSetup
 * entries, with their labels resolved from resources by StringParser.
 */
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;

namespace FenviDor.Components.Parts.VideoMediaPart.DataSource
{
    public class StringInfoTypeNameValueCollection : Csla.NameValueListBase<StringInfoType, string>
    {
        private StringInfoTypeNameValueCollection()
        { }

        /// <summary>
        /// To fetch a StringType, please invoke following code:
        /// StringInfoTypeNameValueCollection.Fetch();
        /// </summary>
        public static StringInfoTypeNameValueCollection Fetch()
        {
            return Csla.DataPortal.Fetch<StringInfoTypeNameValueCollection>();
        }

        /// <summary>
        /// The keys added here are the values that StringControl's combo box writes into
        /// StringInfo.Type, through SelectedValuePath "Key".
        /// </summary>
        public void DataPortal_Fetch()
        {           
            // Labels are parsed on each fetch, so every new list uses the resource text current at
            // that moment.
            this.Items.Add(new Csla.NameValueListBase<StringInfoType, string>.NameValuePair(StringInfoType.Fixed, StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.StringInfoType.Fixed}")));
            this.Items.Add(new Csla.NameValueListBase<StringInfoType, string>.NameValuePair(StringInfoType.RegisterSetup, StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.StringInfoType.RegisterSetup}")));
        }
    }
}
