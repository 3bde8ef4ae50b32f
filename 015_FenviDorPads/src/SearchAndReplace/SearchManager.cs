// The pad's text search and replace, used by SearchAndReplaceViewModel. The texts live in the project's windows, so
// the project's window service searches and replaces them.
using System;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Locating;

namespace FenviDor.Pads.SearchAndReplace
{
    internal static class SearchManager
    {
        /// <summary>
        /// Every text of the project's windows that the option matches goes to the callback.
        /// </summary>
        public static Task SearchAsync(IHmiProject project, TextSearchOption option, IProgressMonitor progressMonitor, Action<TextSearchResult> callback)
        {
            return project.Services.WindowService.FindTextAsync(option, progressMonitor, callback);
        }

        /// <summary>
        /// Replaces the text found at the location (a location a search gave: the windows' root frame, then the window).
        /// </summary>
        public static void Replace(IHmiProject project, Location location, string replacementText)
        {
            var context = new LocatingContext(location, project);
            context.Dequeue<IdentityLocationFrame>();
            project.Services.WindowService.ReplaceText(context, replacementText);
        }
    }
}
