/*
 * Supplies the Constant and Variables choices of ValuesType, each paired with its localized label.
 * CSLA's data portal fills the list the same way as the other name/value lists.
 */
using Csla;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.MeterPart.DataSource
{
    public class ValuesTypeCollection : NameValueListBase<ValuesType, string>
    {
        private ValuesTypeCollection()
        {

        }

        public static ValuesTypeCollection Fetch()
        {
            return DataPortal.Fetch<ValuesTypeCollection>();
        }

        /// <summary>
        /// Both labels come from the scale settings resources and are resolved when the list is
        /// fetched.
        /// </summary>
        private void DataPortal_Fetch()
        {
            this.Items.Add(new NameValuePair(ValuesType.Constant, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.Constant}")));
            this.Items.Add(new NameValuePair(ValuesType.Variables, StringParser.Parse("${res:FenviDor.Components.Graphicses.ScaleSettingView.Variables}")));
        }
    }
}
