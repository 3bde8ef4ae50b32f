/*
 * Persists the new-window position as an integer under the key NewWindowPosition, in a property
 * container fetched once at construction.
 */
using ICSharpCode.Core;

namespace FenviDor.Hmi.Options
{
    public class NewWindowPositionOptions : INewWindowPositionOptions
    {
        private readonly Properties properties;

        public int NewWindowPosition
        {
            // Falls back to 0 when the key is missing.
            get { return properties.Get("NewWindowPosition", 0); }
            set { properties.Set("NewWindowPosition", value); }
        }

        public NewWindowPositionOptions() {
            properties = PropertyService.Get<Properties>("NewWindowPositionOptions", new Properties());
        }
    }
}
