/*
 * Builds a name/value list that pairs each RadiusType with display text resolved from a resource
 * token. Fetch goes through the data portal, which runs DataPortal_Fetch to add both entries.
 */
using Csla;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Services.Fs;

namespace FenviDor.Components
{
    public class GraphicsRadiusItems : NameValueListBase<RadiusType, string>
    {
        public static GraphicsRadiusItems Fetch()
        {
            return DataPortal.Fetch<GraphicsRadiusItems>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(RadiusType.Line, "${res:FenviDor.Components.GraphicsRadiusItem.Line}".Parse()));
            Items.Add(new NameValuePair(RadiusType.Radius, "${res:FenviDor.Components.GraphicsRadiusItem.Fillet}".Parse()));
        }
    }
}
