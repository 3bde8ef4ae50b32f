/*
 * Lists the four chart directions for display, each paired with a localized name looked up through
 * StringParser resource keys. Callers use Fetch, which goes through the CSLA DataPortal. The
 * DataPortal creates the list with the private constructor and then runs DataPortal_Fetch to fill
 * it.
 */
using Csla;
using Csla.Core;

using FenviDor.Hmi.Components.Parts.XYChartPart;

using ICSharpCode.Core;
using FenviDor.Services;

namespace FenviDor.Components.Parts.XYChartPart.DataSource
{
    public class DirectionNameValueCollection : NameValueListBase<Direction, string>
    {
        private DirectionNameValueCollection()
        { /* Require use of factory method */ }

        public static DirectionNameValueCollection Fetch()
        {
            return DataPortal.Fetch<DirectionNameValueCollection>();
        }

        /// <summary>
        /// Adds the items in a fixed order: LeftToRight, RightToLeft, TopToBottom, BottomToTop.
        /// That order is what a bound list shows. Each display name is the parsed resource string,
        /// so it follows the current language resources.
        /// </summary>
        public void DataPortal_Fetch()
        {
            this.Items.Add(new NameValuePair(Direction.LeftToRight, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.XYChartPartDirection.LeftToRight}")));
            this.Items.Add(new NameValuePair(Direction.RightToLeft, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.XYChartPartDirection.RightToLeft}")));
            this.Items.Add(new NameValuePair(Direction.TopToBottom, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.XYChartPartDirection.TopToBottom}")));
            this.Items.Add(new NameValuePair(Direction.BottomToTop, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.XYChartPartDirection.BottomToTop}")));
        }
    }
}
