/*
 * Builds the child list of GraphInfo objects for one GraphCategory. Only the two shape category
 * types read anything. They load the single file at Dir plus Name, give it the project's graph
 * library folder, and add it to the list. A file that fails as XML or as serialization is reported
 * to analytics and deleted, so it is skipped now and gone next time. Any other fetch error reaches
 * the caller, and every other category type leaves the list empty.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Csla;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Services.Fs;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    [Serializable]
    public class GraphCollection : ModelListBase<GraphCollection, GraphInfo>
    {
        private GraphCollection()
        {
        }

        public static GraphCollection FetchAsChild(GraphCategory category)
        {
            return DataPortal.FetchChild<GraphCollection>(category);
        }

        private void Child_Fetch(GraphCategory category)
        {
            // Root, System, Favorites and their sub types break out here with nothing added.
            switch (category.Type)
            {
                case GraphCategoryType.Root:
                case GraphCategoryType.System:
                case GraphCategoryType.Favorites:
                case GraphCategoryType.SystemSub:
                case GraphCategoryType.FavoritesSub:
                    break;
                case GraphCategoryType.SystemShape:
                case GraphCategoryType.ProjectShape:
                    var filename = Path.Combine(category.Dir, category.Name);
                    string graphConfigDir;
                    var projectDir = HmiServices.ProjectService.CurrentProject?.ProjectInformation.ProjectDirectory;
                    // With no open project the first part is empty, and Path.Combine("",
                    // @"HMI\Lib\Graphics") yields just the relative path.
                    graphConfigDir = Path.Combine(projectDir != null ? (string) projectDir : string.Empty,
                        GraphLibraryPaths.RelativeGraphLibDir);
                    if (File.Exists(filename))
                    {
                        GraphInfo graphInfo = null;
                        try
                        {
                            graphInfo = GraphInfo.FetchAsChild(filename);
                            graphInfo.GraphConfigDir = graphConfigDir;
                        }
                        catch (DataPortalException exception)
                        {
                            // The data portal wraps the fetch failure, and BusinessException holds
                            // the inner error. That inner error is what separates a broken file
                            // from other failures.
                            if ((exception.BusinessException is XmlException) ||
                                (exception.BusinessException is SerializationException))
                            {
                                AnalyticsMonitor.TrackException(exception);
                                File.Delete(filename);
                            }
                            else
                            {
                                throw;
                            }
                        }

                        // graphInfo stays null when the file was deleted above, so nothing is
                        // added.
                        if (graphInfo != null)
                        {
                            Add(graphInfo);
                        }
                    }

                    break;
            }
        }
    }
}
