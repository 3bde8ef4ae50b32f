/*
 * A Csla child list of GraphCategory items. FetchAsChild goes through the data portal, which calls
 * the parameterless Child_Fetch; that method adds nothing, so the list comes back empty.
 */
using System;
using Csla;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.Utility;

namespace FenviDor.HMI
{
    [Serializable]
    public class GraphCategoryCollection : ModelListBase<GraphCategoryCollection, GraphCategory>
    {
        private GraphCategoryCollection() { }

        public static GraphCategoryCollection FetchAsChild()
        {
            return DataPortal.FetchChild<GraphCategoryCollection>();
        }

        private void Child_Fetch()
        {
        }
    }
}
