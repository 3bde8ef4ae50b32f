/*
 * Concrete dash-style child object whose data lives in GraphicsDashStyleBase. This type supplies
 * the data-portal factories and, after checking the DTO for null, forwards fetch and save to the
 * base.
 */
using System;
using Csla;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components
{
    [Serializable]
    public class GraphicsDashStyle : GraphicsDashStyleBase<GraphicsDashStyle>
    {
        private GraphicsDashStyle() { }

        public static GraphicsDashStyle CreateAsChild()
        {
            return DataPortal.CreateChild<GraphicsDashStyle>();
        }



        public static GraphicsDashStyle FetchAsChild(GraphicsDashStyleDto graphicsDashStyleDto)
        {
            return DataPortal.FetchChild<GraphicsDashStyle>(graphicsDashStyleDto);
        }

        /// <summary>
        /// Called by the data portal from FetchAsChild; all loading is done by base.Child_Fetch.
        /// </summary>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(GraphicsDashStyleDto graphicsDashStyleDto)
        {
            if (graphicsDashStyleDto == null) { throw new ArgumentNullException("graphicsDashStyleDto"); }

            using (BypassPropertyChecks)
            {
            }

            base.Child_Fetch(graphicsDashStyleDto);
        }

        /// <summary>
        /// Saving is done entirely by base.Save once the DTO is known to be non-null.
        /// </summary>
        public void Save(GraphicsDashStyleDto graphicsDashStyleDto)
        {
            if (graphicsDashStyleDto == null) { throw new ArgumentNullException("graphicsDashStyleDto"); }

            base.Save(graphicsDashStyleDto);
        }
    }
}
