/*
 * Provides a CSLA name–value list that pairs the two RepeatType values, Constant and Variable,
 * with display text resolved from resource keys. Fetch and Instance both go through the data
 * portal, which builds the list through the private constructor and fills it in DataPortal_Fetch.
 */
using Csla;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Services.Fs;
namespace FenviDor.Components.Parts.TimerPart.DataSource
{
    public class NumberTypeNameValueCollection : NameValueListBase<RepeatType, string>
    {
        private NumberTypeNameValueCollection() { }

        public static NumberTypeNameValueCollection Fetch()
        {
            return DataPortal.Fetch<NumberTypeNameValueCollection>();
        }

        public static NumberTypeNameValueCollection Instance
        {
            // Runs a new data-portal fetch on every read; nothing is cached.
            get { return Fetch(); }
        }

        public void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(RepeatType.Constant, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.NumberType.Constant}")));
            Items.Add(new NameValuePair(RepeatType.Variable, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.NumberType.Variable}")));
        }
    }
}
